/* provides html tags */
namespace ExternalInterfaceManager
{
/// <summary>
/// Holds HTML tag fragments as static strings for building markup; it keeps no instance state.
/// </summary>
public class TAGS
{
    /// <summary>
    /// Does nothing, because every member is static.
    /// </summary>
    public TAGS()
    {
        
    }

   /// <summary>
   /// The start tags without a closing "&gt;", such as "&lt;select" and "&lt;option", are left open
   /// so callers can append attributes and then close the tag themselves.
   /// </summary>
   public static string
      SELECT_START_TAG = "<select",
      SELECT_END_TAG = "</select>",
      OPTION_START_TAG = "<option",
      OPTION_END_TAG = "</option>",
      BOLD_START_TAG = "<b>",
      BOLD_END_TAG = "</b>";
    /// <summary>
    /// HTML entity for a non-breaking space, which browsers do not collapse like ordinary spaces.
    /// </summary>
    public static string NBSP = "&nbsp;";
    // tabulation and row tags
   public static string TAB_START_TAG = "<table",
                       TAB_END_TAG = "</table>",
                       ROW_START_TAG = "<tr>",
                       ROW_START_TAG_OPEN = "<tr",
                       ITEM_TAG_CLOSE = "/>",
                       ROW_END_TAG = "</tr>",
                       CELL_START_TAG = "<td>",
                       CELL_START_TAG_OPEN = "<td",
                       CELL_END_TAG = "</td>",
                       CELL_SPAN_ROW = "<td colspan"           
                       ;
}
}
