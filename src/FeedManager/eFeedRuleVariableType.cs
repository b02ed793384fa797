/*
 * Feed rule variables; MilkYield, DaysInMilk and AnimalID alias the values 1, 2 and 4.
 */
namespace FeedManager
{
    public enum eFeedRuleVariableType
    {
        AveMilkYield = 1,
        DaysCalved = 2,
        YieldOverBase = 3,
        AnimalAbsolute = 4,
        AnimalVariation = 5,
        MilkYield = 1,
        DaysInMilk = 2,
        AnimalID = 4,
    }
}
