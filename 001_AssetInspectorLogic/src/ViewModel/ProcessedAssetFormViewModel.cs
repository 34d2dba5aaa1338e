/*
 * Holds one processed asset form for display, with most properties labelled through resource-based
 * Display attributes. ProcessType and ProcessState turn stored resource keys into localized text
 * each time they are read. ReportURL builds a relative link from DReportURL and the form ID
 * encrypted under a key derived from UserID, so ProcessedAssetFormID, UserID and DReportURL must
 * be set before it is read.
 */
using AssetInspector.Logic.Utility;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.User;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using ResAsset = AssetInspector.Resuorces.Asset;

namespace AssetInspector.Logic.ViewModel
{

    public class ProcessedAssetFormViewModel
    {
        public ProcessedAssetFormViewModel()
        {


        }


        [Display(Name = "#")]
        public int ProcessedAssetFormID { get; set; }
        [Display(Name = "Title", ResourceType = typeof(ResCommon))]
        public string Title { get; set; }

        /// <summary>
        /// Uses the same resource key as Title, so both properties show the same label.
        /// </summary>
        [Display(Name = "Title", ResourceType = typeof(ResCommon))]
        public string SubTitle { get; set; }

        public int UserID { get; set; }

        public string RegReportURL { get; set; }



        /// <summary>
        /// Read-only and computed on every access. Nothing is built when DReportURL is null or
        /// empty, and the result is "". Otherwise, with DReportURL "Report", the result is
        /// "../Report/" followed by the encrypted form ID. Because the key comes from UserID, the
        /// same form ID gives a different token for each user.
        /// </summary>
        public string ReportURL
        {
            get
            {
                if (!string.IsNullOrEmpty(DReportURL))
                {
                    // The form ID is turned into a string by concatenating it with "" before it is
                    // encrypted.
                    return "../" + DReportURL + "/" + Helper.EncryptString(ProcessedAssetFormID + "", Helper.GenerateEncriptedKey(UserID)); ;
                }
                return "";
            }
        }
        public string DReportURL { get; set; }
        public int AssetFormID { get; set; }
        public string AssetFormCode { get; set; }
        public string ProcessTypeKey { get; set; }
        [Display(Name = "TransactionType", ResourceType = typeof(ResUser))]
        public string ProcessType
        {
            get
            {
                // A new ResourceManager is created on each read. GetString looks up the key for
                // the current UI culture and returns null when the key is absent, so this property
                // can yield null as well as "".
                ResourceManager resourceManager = new ResourceManager(typeof(ResProcessType));

                if (ProcessTypeKey != null && ProcessTypeKey != "")
                {

                    return resourceManager.GetString(ProcessTypeKey);

                }
                return "";
            }

        }
        [Display(Name = "TransactionType", ResourceType = typeof(ResUser))]
        public int ProcessTypeID { get; set; }
        public string ProcessStateKey { get; set; }
        [Display(Name = "ProcessStatus", ResourceType = typeof(ResCommon))]
        public string ProcessState
        {


            get
            {
                // Unlike ProcessType, which returns "" when there is no key, this property returns
                // the literal "Error" when ProcessStateKey is null or empty.
                string val = "Error";
                ResourceManager resourceManager = new ResourceManager(typeof(ResFormProcessState));

                if (ProcessStateKey != null && ProcessStateKey != "")
                {

                    // Returns null, not "Error", when the key exists in the model but not in
                    // ResFormProcessState.
                    val = resourceManager.GetString(ProcessStateKey);
                    return val;

                }
                return val;
            }




        }

        [Display(Name = "ProcessStatus", ResourceType = typeof(ResCommon))]
        public int ProcessStateID { get; set; }

        /// <summary>
        /// ReadOnly(true) only tells component-model consumers to treat FormDate as read-only. The
        /// setter itself still assigns.
        /// </summary>
        [Display(Name = "TransactionDate", ResourceType = typeof(ResUser))]
        [ReadOnly(true)]
        public DateTime FormDate { get; set; }

        [Display(Name = "Responsible", ResourceType = typeof(ResCommon))]
        public string ProcessedByUserName { get; set; }

        [Display(Name = "AddedBy", ResourceType = typeof(ResCommon))]
        public string AddedBy { get; set; }

        [Display(Name = "AssetCount", ResourceType = typeof(ResAsset.ResAsset))]
        public int AssetCount
        {
            get; set;
        }
        [Display(Name = "Notes", ResourceType = typeof(ResCommon))]
        public string Notes { get; set; }

        public string FormURL { get; set; }



    }

}
