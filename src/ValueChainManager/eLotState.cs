/*
 * Lot states numbered 1 to 7 in declared order, and the default value 0 matches none of them.
 */
namespace ValueChainManager
{
    public enum eLotState
    {
        Projected = 1,
        ToBeConfirmed = 2, 
        Confirmed = 3,
        InProgress = 4,
        InProgressItemsAdded = 5,
        SupplierConfirmed = 6,
        ReceiverConfirmed = 7
    }
}
