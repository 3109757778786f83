using System.Collections.Generic;
using AudioUpdater;
using CombatTraining;
using Connection;
using Connection.Behaviours;
using ForceAwareness;
using ModulePresentationV2;
using Settings;
using Sytavan;
using UnityEngine;
using WebServices;
using ConnectionState = Scripts.Connection.ConnectionState;

namespace Tests.BandFeatures
{
    /// <summary>
    /// Builds what the entry scene's core holds for the band (name preference, proximity,
    /// Bluetooth detection and the connection adapter) and connects it to the simulated band.
    /// </summary>
    public abstract class BandTest : EngineTest
    {
        /// <summary>The core's connection objects, with a band in reach but not yet connected.</summary>
        protected static ForceBandConnectionAdapterBehaviour Core()
        {
            Sim.SIM_addToy(2, "FB-TEST", -40);
            return AddBandCore(new GameObject("CoreApp"));
        }

        protected static ForceBandConnectionAdapterBehaviour Connected(ForceBandConnectionAdapterBehaviour core)
        {
            return ConnectCore(core);
        }

        protected static ForceBandConnectionAdapterBehaviour ConnectedCore()
        {
            return Connected(Core());
        }

        /// <summary>The card inventory and the weapon mask it feeds, as the core holds them.</summary>
        protected static WeaponMaskBehaviour WeaponMask()
        {
            var inventory = new GameObject("Inventory");
            var web = Add<InventoryWebInterfaceSingletonBehaviour>(inventory);
            Add<CardInventorySingletonBehaviour>(inventory, "_web", web);
            return Add<WeaponMaskBehaviour>(inventory);
        }

        /// <summary>The voice packs the app ships, per language.</summary>
        protected static ForceBandAudioLanguageProviderBehaviour Languages()
        {
            return Make<ForceBandAudioLanguageProviderBehaviour>("_audioData", new List<ForceBandAudioLanguageData>
            {
                new ForceBandAudioLanguageData { ManifestRelativePath = "English/manifest.csv", AudioLanguage = AudioLanguage.ENGLISH, Revision = 12, Complete = true },
                new ForceBandAudioLanguageData { ManifestRelativePath = "French/manifest.csv", AudioLanguage = AudioLanguage.FRENCH, Revision = 12, Complete = true },
            });
        }

        /// <summary>A condition the test meets by hand, as a scene's trigger would.</summary>
        protected static StartManuallyConditionBehaviour Trigger()
        {
            return Make<StartManuallyConditionBehaviour>();
        }
    }
}
