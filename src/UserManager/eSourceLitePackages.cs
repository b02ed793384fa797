namespace UserManager
{
    /// <summary>
    /// The packages of the SourceLite product
    /// </summary>
    public enum eSourceLitePackages
    {
        Biosecurity = 1,
        Catalog = 2,
        CorporateVVR = 3,
        Film = 4,
        FilmAccess = 5,
        CorporateVVRShowRing = 6,
        NSIP = 7,
        RamOnTheHill = 8,
        RamOnTheHillPedigree = 9,
        Bellelio = 10
    }
}
