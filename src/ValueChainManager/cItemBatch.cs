/*
 * Lists table ItemBatch's name and thirteen of its column names as const strings, each value
 * spelling its own identifier; code using them gets the values copied in when it is compiled.
 */
namespace BatchInventoryManagement
{
    /// <summary>
    /// Table and column names of table ItemBatch
    /// </summary>
    public class cItemBatch
    {
        public const string TableName = "ItemBatch";
        /// <summary>
        /// Holds the same string as the InternalLotID constants of cFinishedGoodMapper and
        /// cCutPlan, so all three tables name this column alike.
        /// </summary>
        public const string InternalLotID = "InternalLotID";
        public const string SupplierEnterpriseID = "SupplierEnterpriseID";
        public const string ExpectedSlaughterDate = "ExpectedSlaughterDate";
        public const string ActualSlaughterDate = "ActualSlaughterDate";
        public const string ExpectedAnimalArrivalDate = "ExpectedAnimalArrivalDate";
        public const string ActualAnimalArrivalDate = "ActualAnimalArrivalDate";
        public const string ItemPO = "ItemPO";
        public const string ItemBasePrice = "ItemBasePrice";
        public const string ItemPriceUnit = "ItemPriceUnit";
        public const string DateLastUpdated = "DateLastUpdated";
        public const string ExpectedNumber = "ExpectedNumber";
        public const string ExpectedAveWeight = "ExpectedAveWeight";
        public const string MovementOutID = "MovementOutID";
    }
}
