/*
 * Reads measurement records from a serial device into timestamped CSV files, and meanwhile sends
 * console input to the same port. Main opens the port named by the first argument, attaches
 * p_DataReceived, and then sends typed lines until "quit". When data arrives, p_DataReceived reads
 * bytes until three seconds pass with none. It builds records that each begin at a '-' byte and
 * hands the text to writeFile, which creates a new file under WRITE_DIR.
 */
using System;
using System.Linq;
using System.IO.Ports;

class ReadAndStoreTempPM
{
       /// <summary>
       /// TransferPrecisionMeasurements scans this same directory for *.csv files to upload.
       /// </summary>
       private const string WRITE_DIR = "C:/JaldeZo/PrecisionMeasurements/";
       
        // ASCII Value for lab measurement temperature character.
       private const int TEMP_BYTE = 45; // represents '-' character

       /// <summary>
       /// Main multiplies this by 1000 to get a 300000 ms read timeout; p_DataReceived replaces it
       /// with 3000 ms once data arrives.
       /// </summary>
       private const int FILE_WRITE_TIME = 300; // timeout in seconds for the serial port

       private const string VERSION = "1.0";

       /// <summary>
       /// A record holds 6 ID characters and then 10 temperature characters, counted from the byte
       /// after the start byte.
       /// </summary>
       private const int ID_LENGTH = 6;
       private const int TEMP_LENGTH = 10;

       /// <summary>
       /// Day-first timestamp with milliseconds, added at the end of each completed record.
       /// </summary>
       private const string dateTimeFormat = "dd/MM/yyyy HH:mm:ss.fff";

       static void Main(string[] args)
       {
              Console.WriteLine("Starting Read and Store Temperature Measurements Version 1.0");
              // A missing first argument and an empty one both end the program before any port is
              // opened.
              string serialPortNo = args.Length > 0 ? args[0] : "";
              if (serialPortNo == "")
              {
                     Console.WriteLine("Error, Please enter the serial port that the transmittor is connected to...");
                     return;
              } 
              

              SerialPort serialPort = new SerialPort();
              serialPort.PortName = serialPortNo;
              serialPort.BaudRate = 9600;
              serialPort.Parity = Parity.None;
              serialPort.DataBits = 8;
              serialPort.StopBits = StopBits.One;
              serialPort.ReadTimeout = FILE_WRITE_TIME * 1000;
              // SerialPort raises this event on its own thread, not on the console loop below, so
              // the device can be read while the user types.
              serialPort.DataReceived += new SerialDataReceivedEventHandler(p_DataReceived);
              try
              {
                     serialPort.Open();

              }
              catch
              {
                     Console.WriteLine("Error, cannot open connection with bolus receiver please check cables and try again");
                     return;
              }

              string UserInput;
              do
              {
                     // Loop the program until the user types Quit
                     UserInput = Console.ReadLine();
                     // Each line is sent without a line terminator, and that includes the final
                     // "quit"; the test is case-sensitive, so "QUIT" keeps the loop running.
                     serialPort.Write(UserInput);
              } while (UserInput != "quit");


              serialPort.Close();
       }

       /// <summary>
       /// Drains the port in a single call: it reads byte by byte, builds CSV text from the records
       /// it finds, and writes all of it to one file when reading stops.
       /// </summary>
       static void p_DataReceived(object sender, SerialDataReceivedEventArgs e)
       {
              // Set SerialPort read timeout to 3 seconds.
              // When we reach this we will have finished sampling. 
              int ExTimeout = 3000;
              SerialPort sp = sender as SerialPort;
              // This short timeout is what ends the loop below: the first three-second gap throws
              // TimeoutException, which is caught and leads to the file write.
              sp.ReadTimeout = ExTimeout;

              
              // inputOpen records that a start byte has been seen; counter numbers the bytes read
              // since that start byte.
              bool inputOpen = false;
              int counter = 0;
              string textToWrite = "";
              while (true)
              {
                     int b = -1;
                     try
                     {
                            // get next byte from transmittor
                            b = sp.ReadByte();
                     }
                     catch (TimeoutException timeoutEx)
                     {
                            Console.WriteLine("Timed out");
                            break;
                     }

                     // End of File
                     if (b == -1)
                     {
                            break;
                     }
                     // Each byte is logged as hex, as a character and as decimal; {0} is used
                     // twice for the same value.
                     Console.WriteLine("Got Byte Hex {0:X} - Char {1} - Int {0}", b, Convert.ToChar(b));

                    
                   
                     // A '-' opens a record only when no record is open; inside a record it is
                     // stored like any other character.
                     if ((b == TEMP_BYTE) && (!inputOpen))
                     {
                            inputOpen = true;
                            counter = 0;
                     }
                     else if (inputOpen)
                     {
                            counter++;
                            // The 17th byte after the start is not stored; it closes the record.
                            // Example: '-' followed by "ABC123", then "25.6789012", then one more
                            // byte gives "ABC123,25.6789012," followed by the time and a newline.
                            if (counter > (ID_LENGTH + TEMP_LENGTH))
                            {
                                   // We have got our ID and our Temp Close the input
                                   textToWrite += DateTime.Now.ToString(dateTimeFormat)+ "\n";
                                   inputOpen = false;
                                  
                                  
                                   Console.WriteLine(textToWrite);
                            }
                            else
                            {
                                   textToWrite += Convert.ToChar(b).ToString();
                                   // A comma goes after byte 6 and after byte 16, so each line
                                   // reads ID, temperature, time.
                                   if ((counter == ID_LENGTH) || (counter == (ID_LENGTH + TEMP_LENGTH)))
                                   {
                                          // Write line at end of ID or Temp
                                          textToWrite += ",";
                                   }
                            }
                     }
              }

              
                     Console.WriteLine("Write to file");
                     // Write file
                     writeFile(textToWrite, sp.PortName);

              
             
       }

       static void writeFile(string pText, string pPortNo)
       {
              // The name is the port name followed directly by DateTime.ToFileTime, e.g. COM3 and
              // then a long number, then ".csv"; CreateText overwrites any file with the same
              // name.
              System.IO.FileInfo fi = new System.IO.FileInfo(WRITE_DIR + pPortNo + DateTime.Now.ToFileTime() + ".csv");
              System.IO.StreamWriter sw = fi.CreateText();
              sw.Write(pText);
              sw.Close();
       }

}
