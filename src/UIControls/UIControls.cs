/*
 * Three ASP.NET server controls that each build their markup as one string and write it to the
 * HtmlTextWriter in Render. One emits a fixed list of sheep-lameness tips as a hidden list that a
 * client-side ticker can pick up. One builds an audit form from the current items of an
 * AuditManager collection, with one select per item, grouped into collapsible tables by GroupID.
 * One shows a byte array as an inline base64 image. The audit and picture controls read public
 * fields that the page must set before rendering.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Web.Caching;


namespace UIControls
{
    public class TickerJavaScript : System.Web.UI.Control
{
    protected override void Render(HtmlTextWriter output)
   
   
    
    {
        // lType chooses which block of tips fills aText. Each block tests for a different string,
        // so at most one list is added, and with the value set here it is the pretupping list.
        string lType = "pretupping";
        System.Collections.ArrayList aText = new System.Collections.ArrayList();

        
        if (lType == "pretupping")
        {
            aText.Add("Treat lame ewes and rams now!");
            aText.Add("Catch and examine all lame sheep before tupping starts");
            aText.Add("Catch lame sheep within 3 days of seeing lame");
            aText.Add("Diagnose cause of lameness (see lesion checker)");
            aText.Add("Treat all sheep with footrot and scald with antibiotic injection and spray all four feet; spray (all four feet) alone for lambs for scald");
            aText.Add("DO NOT TRIM");
            aText.Add("Record all treatments and the cause of lameness (see lesion checker)");
            aText.Add("Do not breed ewes which you have treated twice in the previous year or which are chronically lame.");
            aText.Add("Lame ewes are more likely to be barren");
            aText.Add("Lame rams will not serve as many ewes so make sure you have enough rams so even if one becomes lame during tupping there is adequate cover.");
        }

        if (lType == "winterhousing")
        {
            aText.Add("Segregate lame ewes into one group and treat them according to the cause of lameness (lesion checker)");
            aText.Add("Treat all sheep with footrot and scald with antibiotic injection and spray all four feet; spray (all four feet) alone for lambs for scald");
            aText.Add("DO NOT TRIM");
            aText.Add("Check sheep daily other than at feeding time , catch and treat all new lame ewes and move to the ‘lame group’");
            aText.Add("Record all treatments and the cause of lameness (see lesion checker)");
            aText.Add("Keep the environment dry and clean underfoot, good drainage is essential");
            aText.Add("Consider Vaccination (Footvax), discuss with your vet");
        }

        if (lType == "prelambing")
        {
            aText.Add("Segregate lame ewes into one group and treat them ASAP.");
            aText.Add("Catch and treat all new lame ewes within 3 days of becoming lame and move to the ‘lame group’");
            aText.Add("Diagnose cause of lameness (see lesion checker)");
            aText.Add("Treat all sheep with footrot and scald with antibiotic injection and spray all four feet; spray (all four feet) alone for lambs for scald");
            aText.Add("DO NOT TRIM");
            aText.Add("Record all treatments and the cause of lameness (see lesion checker)");
            aText.Add("After lambing check each ewe’s feet before turnout, treat any lesions (see lesion checker)");
            aText.Add("Turnout lame ewes with their lambs into a separate field to avoid spreading footrot to the rest of the flock.");
            aText.Add("Consider Vaccination (Footvax), discuss with your vet");
        }

        if (lType == "lambingoutdoors")
        {
            aText.Add("•	Catch and treat within 3 days ewe is seen to be lame");
            aText.Add("Diagnose cause of lameness (see lesion checker)");
            aText.Add("Move lame ewes which have lambed to a separate field from the main flock");
            aText.Add("Treat all sheep with footrot and scald with antibiotic injection and spray all four feet; spray (all four feet) alone for lambs for scald");
            aText.Add("DO NOT TRIM");
            aText.Add("Record all treatments and the cause of lameness (see lesion checker)");
        }

        if (lType == "weaning")
        {
            aText.Add("Segregate ewes that have been lame with footrot twice or more in a year into a cull group.");
            aText.Add("Cull ewes with badly mis-shapen /deformed feet");
            aText.Add("Cull as soon as they are fit to travel");
            aText.Add("Catch all lame ewes and lambs within 3 days of seen lame");
            aText.Add("Diagnose the cause and treat according to the cause of lameness (see lesion checker)");
            aText.Add("Treat all sheep with footrot and scald with antibiotic injection and spray all four feet; spray (all four feet) alone for lambs for scald");
            aText.Add("DO NOT TRIM");
            aText.Add("Record all treatments and the cause of lameness (see lesion checker)");
        }

        // The ul carries the id js-news and the class js-hidden so that page script can find it
        // and keep it hidden. Each tip becomes an li of class news-item around an anchor to "#",
        // in the order the tips were added.
        string data = "<ul id=\"js-news\" class=\"js-hidden\">";
        for (int i = 0; i < aText.Count; i++)
        {
            data = data + "<li class=\"news-item\"><a href=\"#\">" + aText[i] + "</a></li>";
            
        }
        
        data = data + "</ul>";
        output.Write(data);
        
    }
}



    public class AuditEntry : System.Web.UI.Control
    {

        /// <summary>
        /// AuditType and InternalUserID go to ListCurrentItems, while EntityID and AuditEntityType
        /// go to the AuditCollection constructor. A value of none for either enum, or a zero user
        /// ID, counts as not initiated.
        /// </summary>
        public AuditManager.eAuditType AuditType;
        public AuditManager.eAuditEntityType AuditEntityType;
        public Int64 InternalUserID;
        public Int64 EntityID;   
        public string TableClass;

        protected override void Render(HtmlTextWriter output)
        {
            // Check if all values are properly inititated
            if (this.AuditEntityType == AuditManager.eAuditEntityType.none || this.AuditType == AuditManager.eAuditType.none || this.InternalUserID == 0 )
            {
                // The error is only logged here; rendering goes on with whatever values the fields
                // hold.
                new Utilities.ErrorLog(new System.Exception(), "Audit Entry Control Settings not Initiated");
            }

            // Build the collection object and list the collection
            AuditManager.AuditCollection aCollection = new AuditManager.AuditCollection(this.EntityID, this.AuditEntityType);
            // The DataView wraps the table of current items so that it can be sorted below without
            // reordering the source rows.
            System.Data.DataView dvCollectionView = new System.Data.DataView(aCollection.ListCurrentItems(this.AuditType, this.InternalUserID));
            dvCollectionView.Sort = "DataEntryOrder"; // Order items according to Data Entry Order Number for easy data entry

            // This script is required to enable the toggle of the show/hide sections
            string TableData = "<script type=\"text/javascript\">" +
                        "function toggleHide(pTable)" +
                        "{if(document.getElementById(pTable).style.display == 'none') {document.getElementById(pTable).style.display = 'block';}" +
                        "else {document.getElementById(pTable).style.display = 'none';}}</script>";

            // IsFirstRow is true whenever a group table must be opened before the next row. It is
            // set back to true each time a table is closed.
            bool IsFirstRow = true;

            // Creates form from the collection items
            for (int i = 0; i < dvCollectionView.Count; i++)
            {
                string GroupText = dvCollectionView[i]["GroupText"].ToString().Trim();
                string GroupID = dvCollectionView[i]["GroupID"].ToString().Trim();
                string AuditItemID = dvCollectionView[i]["AuditItemID"].ToString().Trim();
                string DescriptionText = dvCollectionView[i]["DescriptionText"].ToString().Trim();
                // These are unboxing casts, so the MinValue, MaxValue and Increments columns must
                // hold doubles. A DBNull or any other type throws InvalidCastException.
                double MinValue = (Double)dvCollectionView[i]["MinValue"];
                double MaxValue = (Double)dvCollectionView[i]["MaxValue"];
                double Increment = (Double)dvCollectionView[i]["Increments"];

                // The scale note is added to the text itself, so it also becomes part of the table
                // id and the toggleHide argument built from GroupText.
                if (GroupText == "2. Feed") { GroupText = GroupText + "      0=Excellent 3=Poor"; }
                if (GroupText == "3. Environment") { GroupText = GroupText + "      0=Excellent 3=Poor"; }
                
                if (IsFirstRow == true)
                {
                    // The clickable header and the table share GroupText as the element id.
                    // Clicking the header runs toggleHide, which flips that table's display
                    // between none and block.
                    TableData = TableData + "<div onclick=\"toggleHide('" + GroupText + "');\"><h3>" + GroupText + "</h3></div><table id=\"" + GroupText + "\" class=\"sample\"><tbody>";
                    IsFirstRow = false;
                }

                // Each select is named by AuditItemID, so a posted form carries one field per
                // audit item. The first option has the value " ", so no score is picked by
                // default.
                TableData = TableData + "<tr><td  valign=\"top\">" + dvCollectionView[i]["DescriptionText"].ToString().Trim() + "</td><td valign=\"top\">" +
                "<select name = \"" + AuditItemID + "\" >" +
                "<option value=\" \"> </option>";

                // Options run from MinValue up to and including MaxValue in steps of Increment.
                // For example, 0, 3 and 1 give options 0, 1, 2 and 3 after the blank one.
                // Increment must be positive for this loop to end.
                for (double d = MinValue; d <= MaxValue; d = d + Increment)
                {
                    TableData = TableData + "<option value=\"" + d + "\">" + d + "</option>";
                }

                TableData = TableData + "</select></td></tr>";
             
                // A group's table is closed on the last row, or when the next row has a different
                // GroupID. The count test comes first, so the lookup at i + 1 never runs past the
                // end. Rows of one group must be next to each other in DataEntryOrder, or the
                // group is split into several tables.
                if (i + 1 == dvCollectionView.Count || dvCollectionView[i + 1]["GroupID"].ToString().Trim() != dvCollectionView[i]["GroupID"].ToString().Trim())
                {
                    TableData = TableData + "</tbody></table>";
                    IsFirstRow = true;
                }
            }
            output.Write(TableData);
        }

         
    }




    public class PictureDisplay : System.Web.UI.Control
    {

        public byte[] Picture;
        public string ContentType;

        protected override void Render(HtmlTextWriter output)
        {
            // A null or empty picture renders nothing at all. Otherwise the bytes are put into a
            // data URI, with ContentType attribute-encoded as the media type.
            if (Picture != null && Picture.Length != 0)
            {
                { 
                    // Render to page

                
                    output.Write("<img src=\"data:" + HttpUtility.HtmlAttributeEncode(ContentType) + ";base64," + Convert.ToBase64String(Picture) + "\" />");
                }

            }
            
        }
    }







}
