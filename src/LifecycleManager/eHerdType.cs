namespace LifecycleManager
{
    /// <summary>
    /// Herd types besides those of AnimalManager.eAnimalType (Sheep 5)
    /// </summary>
    public enum eHerdType
    {
        Sheep = 5,
        Deer = 10
    }
}
