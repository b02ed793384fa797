/*
 * Fills web drop-down lists for field-recording pages from two sources. Fixed lookup lists come
 * from ListManager by name, sorted by TypeName. "Learn lists" are built from values the enterprise
 * has already entered: each gathers distinct, non-blank, trimmed values from stored rows, adds an
 * entry that lets the user type a new value, sorts alphabetically and binds. Harvest-year lists
 * bind to a fixed list of year strings built in the constructor.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Utilities;
using DatabaseInteraction;

namespace FieldRecordManager
{
	/// <summary>
	/// Summary description for FieldUI.
	/// </summary>
	public class FieldUI
	{
		#region FieldUI
		long enterpriseID;
		/// <summary>
		/// Year strings in ascending order, shared by every harvest-year drop-down this object
		/// fills.
		/// </summary>
		System.Collections.ArrayList HARVEST_YEARS;
		
		public FieldUI(long pEnterpriseID)
		{
			enterpriseID=pEnterpriseID;
			HARVEST_YEARS=new System.Collections.ArrayList();
			HARVEST_YEARS.Add("2009");
			HARVEST_YEARS.Add("2010");
			HARVEST_YEARS.Add("2011");
			HARVEST_YEARS.Add("2012");
			HARVEST_YEARS.Add("2013");
			HARVEST_YEARS.Add("2014");
			HARVEST_YEARS.Add("2015");
			HARVEST_YEARS.Add("2016");
			
		}
		
		/// <summary>
		/// ListManager returns the named list as a DataSet; its first table is sorted by TypeName
		/// through a DataView before binding.
		/// </summary>
		public void LoadDropDownList(ref DropDownList pDropDown, string pListName)
		{
			IDManagement.ListManager lm=new IDManagement.ListManager(pListName);
			DataView dv=new DataView(lm.GetList().Tables[0]);
			dv.Sort="TypeName";
			pDropDown.DataSource=dv;
			pDropDown.DataBind();
		}
		/// <summary>
		/// Suppliers and transporters both come from the enterprise's ApplicationStock rows; each
		/// list is deduplicated on its own.
		/// </summary>
		public void LoadLearnListApplicantDropDowns(ref DropDownList pSupplier, ref DropDownList pTransporter)
		{
			
			DataAccess da=new DataAccess();
			
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, "ApplicationStock");
			System.Collections.ArrayList suppliers=new System.Collections.ArrayList();
			System.Collections.ArrayList transporters=new System.Collections.ArrayList();
			
			for (int i=0; i<da.ds.Tables[0].Rows.Count; i++)
			{
				string supplier=da.ds.Tables[0].Rows[i]["Supplier"].ToString().Trim();
				string transporter=da.ds.Tables[0].Rows[i]["Transporter"].ToString().Trim();
				// Blank values are skipped and Contains keeps each name once, so a supplier named
				// in three rows gives one entry.
				if (supplier!="" && !suppliers.Contains(supplier))
				{
					suppliers.Add(supplier);
				}
				if (transporter!="" && !transporters.Contains(transporter))
				{
					transporters.Add(transporter);
				}
			}
			// The "Other" entry is added before Sort, so it takes its alphabetical place among the
			// names instead of staying last.
			suppliers.Add("Other, enter value >");
			suppliers.Sort();
			transporters.Add("Other, enter value >");
			transporters.Sort();
			pSupplier.DataSource=suppliers;
			pSupplier.DataBind();
			pTransporter.DataSource=transporters;;
			pTransporter.DataBind();
		}
		
		public void LoadFieldLearnListDropDowns(ref DropDownList pGroup)
		{
			
			DataAccess da=new DataAccess();
			
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, "Field");
			System.Collections.ArrayList groups=new System.Collections.ArrayList();
			
			for (int i=0; i<da.ds.Tables[0].Rows.Count; i++)
			{
				// Groups come from the enterprise's Field rows and follow the same distinct,
				// non-blank rule.
				string group=da.ds.Tables[0].Rows[i]["Group"].ToString().Trim();
				if (group!="" && !groups.Contains(group))
				{
					groups.Add(group);
				}
			}
			groups.Add("Other, enter value >");
			groups.Sort();
			pGroup.DataSource=groups;
			pGroup.DataBind();
		}
		
		public void LoadFieldClassificationStaticDropDown(ref DropDownList pCropClassification)
		{
			LoadDropDownList(ref pCropClassification, "CropClassifications");
		}

		public void LoadFieldStaticDropDowns(ref DropDownList pSoilType, ref DropDownList pNvzActionProgram, ref DropDownList pCropClassification)
		{

			LoadDropDownList(ref pCropClassification,"CropClassifications");
			LoadDropDownList(ref pSoilType,"SoilTypes");
			LoadDropDownList(ref pNvzActionProgram,"NvzActionPrograms");
		}
		
		public void LoadLearnListSoilAnalysisDropDowns(ref DropDownList pAdministrator)
		{
			
			DataAccess da=new DataAccess();
			
			// Joins Field to SoilAnalysis on InternalFieldID, limited to this enterprise, so only
			// analyses of its own fields feed the list.
			da.LoadJoinDatabaseTable("InternalFieldID", "EnterpriseID", enterpriseID, "Field","SoilAnalysis", "");
			System.Collections.ArrayList analysedBys=new System.Collections.ArrayList();
			
			for (int i=0; i<da.ds.Tables[0].Rows.Count; i++)
			{
				string analysedBy=da.ds.Tables[0].Rows[i]["AnalysedBy"].ToString().Trim();
				if (analysedBy!="" && !analysedBys.Contains(analysedBy))
				{
					analysedBys.Add(analysedBy);
				}
			}
			analysedBys.Add("Other, enter value >");
			analysedBys.Sort();
			pAdministrator.DataSource=analysedBys;
			pAdministrator.DataBind();
		}
		public void LoadFieldAppLearnListDropDowns(ref DropDownList pAdministrator)
		{
			DataAccess da=new DataAccess();
			
			// Same join pattern against FieldHistory, collecting the administrators recorded on
			// earlier applications.
			da.LoadJoinDatabaseTable("InternalFieldID", "EnterpriseID", enterpriseID, "Field","FieldHistory", "");
			System.Collections.ArrayList administrators=new System.Collections.ArrayList();
			
			for (int i=0; i<da.ds.Tables[0].Rows.Count; i++)
			{
				string administrator=da.ds.Tables[0].Rows[i]["Administrator"].ToString().Trim();
				if (administrator!="" && !administrators.Contains(administrator))
				{
					administrators.Add(administrator);
				}
			}
			administrators.Add("Other, enter value >");
			administrators.Sort();
			pAdministrator.DataSource=administrators;
			pAdministrator.DataBind();
		}
		
		
		public void LoadFieldAppStaticDropDowns(ref DropDownList pCrop, ref DropDownList pHarvestYear)
		{
			
			LoadDropDownList(ref pCrop,"CropTypes");
			// The fixed year list is bound directly, in the order the constructor added it.
			pHarvestYear.DataSource=HARVEST_YEARS;
			pHarvestYear.DataBind();
		}
		
		public void LoadRecommendationStaticDropDowns(ref DropDownList pCrop, ref DropDownList pHarvestYear)
		{
			
			LoadDropDownList(ref pCrop, "CropTypes");
			pHarvestYear.DataSource=HARVEST_YEARS;
			pHarvestYear.DataBind();
			
		}
		
		
		public void LoadStaticListApplicantDropDowns(ref DropDownList pSprayType)
		{
			LoadDropDownList(ref pSprayType, "SprayTypes");
		}
		
		#endregion
	}
}
