namespace LifecycleManager
{
    /// <summary>
    /// The live state, as the number stored in Task.IsLive and Animal.State (AnimalManager.eAnimalState.Inherd)
    /// </summary>
    public class eState
    {
        public const int Active = 1;
        public const int Live = 1;
    }
}
