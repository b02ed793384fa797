/*
 * Holds a herd's milk recording profile: the recording type and the herd number the recorder uses,
 * loaded from table MilkRecordingProfileInfo by herd.
 */
using System;
using Utilities;
using DatabaseInteraction;

namespace MilkRecordManager
{
    /// <summary>
    /// A herd's milk recording profile: who records it (eInformationSourceType) and the herd number the recorder knows it by
    /// </summary>
    public class MilkRecordingProfileInfo
    {
        private long internalHerdID;
        private int recordingType;
        /// <summary>
        /// Starts empty so the property is never null before the profile is loaded.
        /// </summary>
        private string torrovelHerdNumber = "";

        public long InternalHerdID { get { return internalHerdID; } set { internalHerdID = value; } }
        public int RecordingType { get { return recordingType; } set { recordingType = value; } }
        public string TorrovelHerdNumber { get { return torrovelHerdNumber; } set { torrovelHerdNumber = value; } }

        public MilkRecordingProfileInfo(long pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;
        }

        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "MilkRecordingProfileInfo");
            // Passes a message naming the herd to CheckSingleRow before the row is used.
            da.CheckSingleRow(string.Format("Milk recording profile of herd {0}", internalHerdID));
            // The loaded data and this object are both handed to PopulateVariables.
            da.PopulateVariables(this);
        }
    }
}
