/*
 * Pairs one freeze brand with one animal ID and returns that ID only for the matching brand,
 * otherwise zero.
 */
using System;

using DatabaseInteraction;
using Utilities;

namespace LifecycleManager
{
	public class FbIDMap
	{
		private string freezeBrand;
		private Int64 animalID;

		public FbIDMap(string pFreezeBrand, Int64 pAnimalID)
		{
			this.freezeBrand =pFreezeBrand;
			this.animalID = pAnimalID;
		}

		public Int64 GetID(string pFreezeBrand)
		{
			// The comparison is exact and case-sensitive, so brands differing only in letter case
			// do not match.
			if (pFreezeBrand == freezeBrand)
			{
				return animalID;
			}
			else
			{
				return 0;
			}
		}
	}
}
