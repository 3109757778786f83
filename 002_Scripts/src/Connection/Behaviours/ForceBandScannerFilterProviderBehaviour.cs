/*
 * Hands out scanner filters from a Force Band scanner filter provider, built on first use from the
 * inspector's name preference manager and proximity threshold. The write-only ForceProximityFilter
 * flag is forwarded to that provider.
 */
using Scripts.Connection;
using Connection.Behaviours;
using Scripts.Connection.Behaviours;
using Attributes;
using UnityEngine;
using Settings;
using Sytavan;

namespace Connection.Behaviours
{
	public class ForceBandScannerFilterProviderBehaviour : SingletonBehaviour<ForceBandScannerFilterProviderBehaviour>, IScannerFilterProvider
	{
		[Require]
		[SerializeField]
		MyForceBandNamePrefManagerBehaviour _namePrefManager;

		IScannerFilterProvider _scannerFilterProvider;

		/// <summary>
		/// This value is read only when the provider is built, so changes after the first
		/// GetScannerFilter or ForceProximityFilter call have no effect.
		/// </summary>
		[SerializeField]
		sbyte _proximityThreshold = -50;

		IScannerFilterProvider ScannerFilterProvider
		{
			get
			{
				if (_scannerFilterProvider == null)
				{
					_scannerFilterProvider = new ForceBandScannerFilterProvider(_namePrefManager, _proximityThreshold);
				}

				return _scannerFilterProvider;
			}
		}

		public bool ForceProximityFilter
		{
			set { ScannerFilterProvider.ForceProximityFilter = value; }
		}

		public IToyFilter GetScannerFilter()
		{
			return ScannerFilterProvider.GetScannerFilter();
		}
	}
}
