namespace MilkRecordManager
{
    /// <summary>
    /// Milking cows, numbered as AnimalManager.eAnimalBreedingState.Calved
    /// </summary>
    public enum eBreedingState
    {
        Milking = 6
    }
}
