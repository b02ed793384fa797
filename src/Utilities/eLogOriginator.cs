/*
 * Log origin codes 1 to 7, so the default value 0 matches no originator.
 */
namespace Utilities
{
    public enum eLogOriginator
    {
        AvantGo = 1,
        Sms = 2,
        TagOrder = 3,
        SoilTestOrder = 4,
        BloodTestOrder = 5,
        BiocontrolHHR = 6,
        SmartPhone = 7
    }
}
