namespace LifecycleManager
{
    public enum eServiceTreatType
    {
        Natural = 1,
        Straw = 2
    }
}
