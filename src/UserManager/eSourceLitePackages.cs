namespace UserManager
{
    /// <summary>
    /// The packages of the SourceLite product, numbered on from the product's own (EnterpriseManager.ePackages)
    /// </summary>
    public enum eSourceLitePackages
    {
        Biosecurity = 25,
        Catalog = 26,
        CorporateVVR = 27,
        Film = 28,
        FilmAccess = 29,
        CorporateVVRShowRing = 30,
        NSIP = 31,
        RamOnTheHill = 32,
        RamOnTheHillPedigree = 33,
        Bellelio = 34
    }
}
