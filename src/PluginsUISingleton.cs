/*
 * Creates one shared instance on first use that wraps a PluginsFactoryUI and builds a license
 * construct for each action tag that UI reports. The constructs are indexed by license ID, and
 * each tag is mapped to its license ID. SetActionLicensing marks each construct active or inactive
 * from the key info and passes the active IDs to the UI. The two query methods ask the UI directly
 * rather than reading the stored IsActive flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AutoMate.Plugins.UI;
using AutoMate.Plugins;
using AutoMate.Constructs.v10.Licensing;

namespace AutoMate.PluginsFactory.UI
{
    public class PluginsUISingleton
    {
        #region Singleton implemetation

        private static PluginsUISingleton m_Instance;
        public static PluginsUISingleton Instance 
        { 
            // The instance is built on the first read; every later read returns that same object.
            get
            {
                if(m_Instance == null)
                {
                    m_Instance = new PluginsUISingleton();
                }
                return m_Instance;
            }
        }

        #endregion

        private readonly PluginsFactoryUI m_PluginsFactoryUI;
        private readonly Dictionary<string, ActionLicenseConstruct> m_LicenseIDLicenses = new Dictionary<string, ActionLicenseConstruct>();
        private readonly Dictionary<string, string> m_ActionTagLicenseIDs = new Dictionary<string, string>();
        /// <summary>
        /// Stays empty when the UI reports no tags, so the constructor loop does nothing.
        /// </summary>
        private List<string> m_ActionTags = new List<string>();


        private PluginsUISingleton()
        {
            m_PluginsFactoryUI = new PluginsFactoryUI();

            // Check that there are action tags
            if(!string.IsNullOrWhiteSpace(m_PluginsFactoryUI.ActionTags))
            {
                // Pieces are not trimmed: "a, b" yields "a" and " b".
                m_ActionTags = m_PluginsFactoryUI.ActionTags.Split(',').ToList();
            }

            // Build up license IDs from the action tags
            foreach (string anActionTag in m_ActionTags)
            {
                var aData = m_PluginsFactoryUI.GetActionData(anActionTag);
                // Tags with no action data get no construct and no license ID mapping.
                if (aData != null)
                {
                    var aLicenseConstruct = new ActionLicenseConstruct();
                    aLicenseConstruct.LicenseID = aData.Item1.GetMetadata().LicenseId;
                    aLicenseConstruct.TagName = aData.Item1.Tag;
                    aLicenseConstruct.ImageIcon = aData.Item2.ActionIcon32;
                    // Every construct starts inactive until SetActionLicensing runs.
                    aLicenseConstruct.IsActive = false;
                    aLicenseConstruct.Label = aData.Item1.Name;
                    aLicenseConstruct.Description = aData.Item1.GetMetadata().GetResourcedProperty("DescriptionResource");

                    // Dictionary.Add throws if two tags share a license ID or a tag repeats, which
                    // aborts construction.
                    m_LicenseIDLicenses.Add(aLicenseConstruct.LicenseID, aLicenseConstruct);
                    m_ActionTagLicenseIDs.Add(aLicenseConstruct.TagName, aLicenseConstruct.LicenseID);
                }
            }
        }

        public IEnumerable<ActionLicenseConstruct> GetActionLicenseConstructs()
        {
            // Returns the live value collection, so IsActive changes made later show through it.
            return m_LicenseIDLicenses.Values;
        }

        public void SetActionLicensing(LicenseKeyInfo theLicenseKeyInfo)
        {
            var anActiveConstructsData = new StringBuilder();

            foreach (string aLicenseID in m_LicenseIDLicenses.Keys)
            {
                // Check whether the license ID is active.
                m_LicenseIDLicenses[aLicenseID].IsActive = theLicenseKeyInfo.IsComponentActive(aLicenseID);

                // if it's active append it to the list to set.
                if(m_LicenseIDLicenses[aLicenseID].IsActive)
                {
                    // With L1 and L2 active, the UI receives "L1" and "L2", each followed by a
                    // newline.
                    anActiveConstructsData.AppendLine(aLicenseID);
                }
            }

            m_PluginsFactoryUI.SetActiveActionLicenseIds(anActiveConstructsData.ToString());
        }

        public bool IsActionLicenseIDActive(string actionLicenseID)
        {
            return m_PluginsFactoryUI.IsActionActive(actionLicenseID);
        }

        public bool IsActionTagActive(string actionTag)
        {
            // An unknown tag returns false without asking the UI.
            if(m_ActionTagLicenseIDs.ContainsKey(actionTag))
            {
                return m_PluginsFactoryUI.IsActionActive(m_ActionTagLicenseIDs[actionTag]);
            }

            return false;
        }
    }
}
