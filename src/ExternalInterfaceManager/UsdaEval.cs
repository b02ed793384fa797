/*
 * Looks up each animal of one herd by herd book number on a remote evaluation service and turns
 * the returned text into rows of an evaluation table, and separately resolves a longitude and
 * latitude to a feature id through an XML feature query. For each cow, BuildEvaluationData calls
 * getEvalString, which posts a form and cuts the text block out of the reply. getValue then reads
 * fixed-width values from that block by label. Parse failures are written to ErrorLog and the work
 * goes on. GeoServer is separate: it posts one query and pulls the first fid attribute from the
 * reply.
 */
using System;
using System.Data;
using System.Net;
using System.IO;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;

using AnimalManager;
using Utilities;

namespace ExternalInterfaceManager
{
	public class UsdaEval
	{
		private CookieContainer cookies ;
		private long internalHerdID ;
		/// <summary>
		/// The service address comes from the UsdaURL setting; the literal is the fallback.
		/// </summary>
		private string USDA_URL = DatabaseInteraction.DataAccess.Setting("UsdaURL", "http://aipl.arsusda.gov/cgi-bin/general/Qpublic/proc.Q.cgi");
		/// <summary>
		/// getEvalString keeps only the reply text after this marker and before USDA_END_TAG.
		/// </summary>
		private string USDA_START_TAG = "PUBRUN=";
		private string USDA_END_TAG = "</pre>";
		/// <summary>
		/// A reply containing any of these three phrases is treated as "no data", and getEvalString
		/// returns an empty string.
		/// </summary>
		private string USDA_NOT_FOUND = "is not in system";
		private string USDA_NO_EVAL = "No evaluation";
		private string USDA_NO_ID = "No ID for key";
		private double POUND_CONVERSION = 2.20462262185;
	
		public UsdaEval(long pInternalHerdID)
		{
			internalHerdID = pInternalHerdID;
		}

		/// <summary>
		/// Appends one row to pEvalTable for each cow that has a herd book number and a non-empty
		/// reply. The table must already have the fb, Pta*, PtaReliability and BreedCode columns.
		/// </summary>
		public void BuildEvaluationData(ref DataTable pEvalTable)
		{
			Herd
				hd = new Herd(internalHerdID);
			DataTable
				dtCows ;

			DataSet
				ds = hd.ListHerd();
			
			dtCows = ds.Tables[0];

			for(int i = 0;i < dtCows.Rows.Count;i++)
			{
				DataRow
					dr = dtCows.Rows[i] ;
				string
					hbn = dr["HerdBookNumber"].ToString().Trim(),
					fb = dr["FreezeBrand"].ToString().Trim() ;
				// An empty birth date becomes DateTime.MinValue instead of being parsed.
				DateTime
					dob = dr["DateOfBirth"].ToString().Trim() == "" ? DateTime.MinValue : DateTime.Parse(dr["DateOfBirth"].ToString().Trim());
				if(hbn != "")
				{
					string
						resp = getEvalString(hbn);
					if(resp != "")
					{
						DateTime
							dobUsda = new DateTime(0);
						DateTimeFormatInfo
							fi = new CultureInfo("en-US",false).DateTimeFormat;

						Regex
							rx = new Regex("([\\d]{4}/[\\d]{2}/[\\d]{2})");
						string [] dates = new string[3];

						// The pattern has a capture group, so Split also returns the matched
						// dates. dates[1] is therefore the first yyyy/MM/dd found, parsed with the
						// en-US format.
						dates = rx.Split(resp);
						
						try
						{
							dobUsda = DateTime.Parse(dates[1], fi);
						}
						catch(Exception err)
						{
							ErrorLog
								er = new ErrorLog(err, string.Format("Failed to find dob : {0}",resp));
						}
							
						DataRow
							drEval = pEvalTable.NewRow();

						drEval["fb"] = fb;
						try
						{
							// The first four characters of the reply are read as two-digit year
							// then month, giving the first day of that month. For example,
							// "0812..." becomes "1/12/08", parsed with the current culture.
							drEval["PtaEvaluationDate"] = DateTime.Parse(string.Format("1/{0}/{1}",
								resp.Substring(2,2), 
								resp.Substring(0,2)));
						}
						catch(Exception err)
						{
							ErrorLog
								erl = new ErrorLog(err, string.Format("Failed 1 : {0}",resp));
						}
						try
						{
							// Each width is counted from the start of the label, so the value is
							// the text right after it. "Milk" with 10 leaves 6 characters, and
							// "Fat PTA%" with 17 leaves 9.
							drEval["PtaMilk"] = getValue(resp, "Milk",10); 
							drEval["PtaFat"] = getValue(resp, "Fat", 10); 
							drEval["PtaProtein"] = getValue(resp, "Prot", 10); 
							drEval["PtaFatPercent"] = getValue(resp, "Fat PTA%", 17); 
							drEval["PtaProteinPercent"] = getValue(resp, "Prot PTA%", 17);
						}
						catch(Exception err)
						{
							ErrorLog
								err1 = new ErrorLog(err, string.Format("Failed 1 : {0}",resp));
						}
						drEval["PtaMilk"] = (double)drEval["PtaMilk"];
						drEval["PtaFat"] = 10*(double)drEval["PtaFat"];
						drEval["PtaProtein"] = 10*(double)drEval["PtaProtein"];
						drEval["PtaFatPercent"] = 100*(double)drEval["PtaFatPercent"];
						drEval["PtaProteinPercent"] = 100*(double)drEval["PtaProteinPercent"];

						string
							pct = getValue(resp, "Yield Rel",17);
						// Reliability is the 8 characters after "Yield Rel", scaled by 100 and
						// truncated. For example, "0.50" gives 50.
						double
							f = 100*double.Parse(pct);
						drEval["PtaReliability"] = (int)f ;

						string
							breed = getValue(resp, "Eval Breed",13);
						// Only these four two-letter breed codes set BreedCode. Any other code is
						// logged and the row is still added, without a breed.
						if(breed == "HO")
						{
							drEval["BreedCode"] = 1 ;
						}
						else if(breed == "GU")
						{
							drEval["BreedCode"] = 5 ;
						}
						else if(breed == "AY")
						{
							drEval["BreedCode"] = 3 ;
						}
						else if(breed == "JE")
						{
							drEval["BreedCode"] = 4 ;
						}
						else
						{
							ErrorLog
								ex = new ErrorLog(new Exception(), string.Format("Dont recog breed : {0}:{1}",breed, resp));
						}
											
						pEvalTable.Rows.Add(drEval);
					}
				}
			}
		}
		/// <summary>
		/// Returns the trimmed text between the end of pName and pColLength characters from its
		/// start. The result is empty when the label is absent or the slice runs past the end of
		/// the text.
		/// </summary>
		private string getValue(string pHtml, string pName, int pColLength) 
		{
			string
				val = "";
			int
				end = 0,
				start = 0;

			try
			{
				start = pHtml.IndexOf(pName, start);
			}
			catch(Exception err)
			{
				ErrorLog
					erl = new ErrorLog(err, string.Format("Failed a111 : {0}:{1}",pName,pHtml));
			}

			if(start < 0)
			{
				return val ;
			}

			end = start+pColLength;
			start += pName.Length;
			
			try
			{
				val = pHtml.Substring(start, end-start).Trim();
			}
			catch(Exception err)
			{
				ErrorLog
					erl = new ErrorLog(err, string.Format("Failed add1121: {0}:{1}",pName,pHtml));
			}
				
			return val ;
		}
		/// <summary>
		/// Posts a form query for one herd book number and returns the reply's data block, or an
		/// empty string when there is nothing to parse.
		/// </summary>
		private string getEvalString(string pHbn) 
		{
			Encoding
				enc = Encoding.GetEncoding(1252);
			HttpWebResponse
				resp = null ;
			string
				respHtml ;
			byte []
				buffer;

			string
				val = "";
			HttpWebRequest 
				req = (HttpWebRequest)WebRequest.Create(USDA_URL);
			req.Credentials = CredentialCache.DefaultCredentials;
			// 300000 ms is a five-minute timeout for both the request and the response.
			req.Timeout = 300000;
			req.Method = "POST";
			req.ContentType = "application/x-www-form-urlencoded";
			string 
				query = string.Format("qname=getcow&id={0}&single=Y",pHbn);

			// The body is encoded as Windows-1252, the same code page used to read the reply, so
			// ContentLength matches the bytes written.
			buffer = Encoding.GetEncoding(1252).GetBytes(query);
			req.ContentLength = buffer.Length;
			Stream 
				reqStream = req.GetRequestStream();
			reqStream.Write(buffer, 0, buffer.Length);
			reqStream.Close();
			resp = (HttpWebResponse) req.GetResponse();
			
			StreamReader
				reader = new StreamReader(resp.GetResponseStream(),enc);
			respHtml = reader.ReadToEnd();
			resp.Close();
			reader.Close();

			if((respHtml.IndexOf(USDA_NOT_FOUND) >= 0) ||
				(respHtml.IndexOf(USDA_NO_EVAL) >= 0) ||
				(respHtml.IndexOf(USDA_NO_ID) >= 0))
			{
				return val ;
			}
			
			int
				end = 0,
				start = 0;

			try
			{
				start = respHtml.IndexOf(USDA_START_TAG, start);
			}
			catch(Exception err)
			{
				ErrorLog
					erl = new ErrorLog(err, string.Format("Failed a111 : {0}",respHtml));
			}

			// With no start marker there is no data block, so the method returns empty before
			// looking for the end marker.
			if(start < 0)
			{
				return "";
			}

			start += USDA_START_TAG.Length;
			
			try
			{
				end = respHtml.IndexOf(USDA_END_TAG, start);
			}
			catch(Exception err)
			{
				ErrorLog
					erl = new ErrorLog(err, string.Format("Failed a11 : {0}",respHtml));
			}
			try
			{
				val = respHtml.Substring(start, end-start).Trim();
			}
			catch(Exception err)
			{
				ErrorLog
					erl = new ErrorLog(err, string.Format("Failed a1121: {0}",respHtml));
			}
			
			// A data block of exactly four characters is discarded as empty.
			if(val.Length == 4)
			{
				val = "";
			}

			return val ;
		}
	}

	public class GeoServer
	{
		/// <summary>
		/// Read once per process from the GeoServerURL setting and shared by every instance.
		/// </summary>
		private static readonly string url = DatabaseInteraction.DataAccess.Setting("GeoServerURL", "http://geo.example:8080/geoserver/wfs");

		public GeoServer()
		{
		}
		/// <summary>
		/// Builds a WFS GetFeature request that selects features whose geometry intersects the
		/// point. The point is given as "long,lat" in the 4326 reference system. The method returns
		/// the first fid in the reply, or an empty string if there is none.
		/// </summary>
		public string ResolveCordinates(string pLong, string pLat)
		{
			string
				query = "";
			query += "<wfs:GetFeature service=\"WFS\" version=\"1.0.0\"\n";
			query += "outputFormat=\"GML2\"\n";
			query += "xmlns:topp=\"http://www.openplans.org/topp\"\n";
			query += "xmlns:wfs=\"http://www.opengis.net/wfs\"\n";
			query += "xmlns=\"http://www.opengis.net/ogc\"\n";
			query += "xmlns:gml=\"http://www.opengis.net/gml\"\n";
			query += "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n";
			query += "xsi:schemaLocation=\"http://www.opengis.net/wfs \n";
			query += "http://schemas.opengis.net/wfs/1.0.0/WFS-basic.xsd\">\n";
			query += "<wfs:Query typeName=\"topp:GoogleTest3\">\n";
			query += "<Filter>\n";
			query += "<Intersects>\n";
			query += "<PropertyName>the_geom</PropertyName>\n";
			query += "<gml:Point srsName=\"http://www.opengis.net/gml/srs/epsg.xml#4326\">\n";
			query += string.Format("<gml:coordinates>{0},{1}</gml:coordinates>\n", pLong, pLat);
			query += "</gml:Point>\n";
			query += "</Intersects>\n";
			query += "</Filter>\n";
			query += "</wfs:Query>\n";
			query += "</wfs:GetFeature>\n";

			Encoding
				enc = Encoding.GetEncoding(1252);
			HttpWebResponse
				resp = null ;
			HttpWebRequest 
				req = (HttpWebRequest)WebRequest.Create(url);
			req.Credentials = CredentialCache.DefaultCredentials;
			req.Timeout = 300000;
			req.Method = "POST";
			req.ContentType = "text/xml";
			string
				respXml ;
			byte []
				buffer;

			buffer = Encoding.GetEncoding(1252).GetBytes(query);
			req.ContentLength = buffer.Length;
			Stream 
				reqStream = req.GetRequestStream();
			reqStream.Write(buffer, 0, buffer.Length);
			reqStream.Close();
			resp = (HttpWebResponse) req.GetResponse();

			StreamReader
				reader = new StreamReader(resp.GetResponseStream(),enc);
			respXml = reader.ReadToEnd();
			resp.Close();
			reader.Close();

			return getValue(respXml, "fid");
		}
		/// <summary>
		/// Finds the first token=" and returns the text up to the next "&gt; after it. For example,
		/// fid="abc.1"&gt; gives abc.1.
		/// </summary>
		private string getValue(string pBuffer, string pToken)
		{
			string
				tokStart = string.Format("{0}=\"", pToken);
			int
				start = pBuffer.IndexOf(tokStart);
			if(start == -1)
			{
				return "";
			}
			start += tokStart.Length;
			int
				end = pBuffer.IndexOf("\">", start);
			return pBuffer.Substring(start, end-start);
		}
	}
}
