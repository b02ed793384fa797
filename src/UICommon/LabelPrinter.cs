/*
 * Builds a PDF of animal tag labels and writes it straight into the current HTTP response. Each
 * label is one page-sized table row holding a logo image and bold text with the animal's IDs, then
 * its sex and age. Each animal is loaded through Animal from its ID as the list is walked. The
 * document is closed before it is returned.
 */
using System.Collections;
using System.Web;
using AnimalManager;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace UICommon
{
    /// <summary>
    /// This may need to be depreciated or replaced. But it has code for printing a pdf via the printer
    /// and also for printing labels to go on tags
    /// </summary>
    public class LabelPrinter
    {
        public LabelPrinter()
        {
        }


        #region printing
        /// <summary>
        /// Prints an ArrayList of AnimalIDs with a specified number of times repeated for each 
        /// </summary>
        public Document PrintLabelList(ArrayList pAnimalIDs, int pNoOfTimes)
        {
            // The page size is in PDF points (72 per inch), so each label page is 4 by 3 inches.
            int pgWidth = 288;
            int pgHeight = 216;
            int animalsInRow = 1;
            string imgPath = "C:\\pdf\\NewLogo2.gif";


            Document mydoc = new Document(new Rectangle(pgWidth, pgHeight), 1, 1, 1, 1);
            // The writer is bound to the response stream, so this only works inside an HTTP
            // request. It must be set up before Open so the content has somewhere to go.
            PdfWriter.GetInstance(mydoc, HttpContext.Current.Response.OutputStream);
            mydoc.SetMargins(1, 1, 1, 1);
            mydoc.Open();

            PdfPTable t = new PdfPTable(animalsInRow);
            t.WidthPercentage = 100;

            t.DefaultCell.Border = PdfPCell.NO_BORDER;
            BaseFont bfont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
            foreach (long animalID_loopVariable in pAnimalIDs)
            {
                long animalID = animalID_loopVariable;
                // This loop runs exactly once, so each ID gives one label.
                for (int i = 0; i < 1; i++)
                {

                    PdfPCell cell = new PdfPCell();
                    cell.VerticalAlignment = iTextSharp.text.Element.ALIGN_TOP;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                    // The cell height is the page height minus the 1-point top and bottom margins.
                    // As a result each row fills one page and each animal gets its own label.
                    cell.FixedHeight = mydoc.PageSize.Height - 2;


                    Image img = Image.GetInstance(imgPath);

                    img.ScaleToFit(80, 40);

                    cell.AddElement(img);

                    Paragraph pg = new Paragraph();
                    pg.Alignment = Element.ALIGN_CENTER;



                    Animal a = new Animal((long)animalID);
                    eAnimalSex gt = (eAnimalSex)a.Sex;
                    string sex = gt.ToString();
                    // Age is in approximate months, with days divided by 30.5 and truncated. For
                    // example, 366 days between birth and movement gives 12.
                    int age = (int)((a.DateOfMovement - a.DateOfBirth).TotalDays / 30.5);

                    pg.Add(new Chunk(string.Format("\n Animal ID: {0} \n\n2nd Tag: {1}", a.NationalID, a.FreezeBrand),
                        new Font(bfont, 25, Font.BOLD)));
                    pg.Add(new Chunk(string.Format("\n\n Sex: {0} Age: {1}mths", sex, age), new Font(bfont, 20)));


                    cell.AddElement(pg);
                    t.AddCell(cell);
                    t.CompleteRow();
                }
            }
            mydoc.Add(t);
            // Closing the document finishes the PDF in the response stream. The returned Document
            // is already closed and cannot take more content.
            mydoc.Close();

            return mydoc;
        }
        #endregion

    }
}
