/*
 * Static settings for lot file storage plus a name-length limit; neither class holds instance
 * state.
 */
using System.Security.AccessControl;

namespace ValueChainManager
{
       public class LotFileManager
       {
              // C:/Lots on Web Server
              public static string LOT_FILE_LOCATION = @"C:\Lots";

              /// <summary>
              /// Static and not readonly, so any code can change this at run time.
              /// </summary>
              public static int MAX_FILE_SIZE = 14000000;

              public LotFileManager()
              {
                  
              }
       }

       public class ValueChainConstants
       {
              /// <summary>
              /// A const, so callers compile its value in.
              /// </summary>
              public const int MAX_FG_NAME_SIZE = 50;


              public ValueChainConstants()
              {

              }
       }
}
