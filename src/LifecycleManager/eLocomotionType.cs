namespace LifecycleManager
{
    /// <summary>
    /// Locomotion type keys
    /// </summary>
    public enum eLocomotionType
    {
        Good_0 = 0,
        Abnormal_1 = 1,
        Uneven_2 = 2,
        Slow_3 = 3
    }
}
