using System;

namespace BelroDex
{
	/* ------------------------------------ */
	/* ClinicalSigns */
	/* ------------------------------------ */
	/// <summary>
	/// Clinical sign codes, equal to the SignCode/CategoryCode of the records in Assets/ClinicalSigns.txt.
	/// Scheme: NoSigns = 0 is the first record; every category is a multiple of 100 (SignCode == CategoryCode)
	/// and its attributes are numbered right after it (category + 1, + 2, ...). The mortality category is
	/// Death = 100 with its attributes 101..150. Codes without a name here are used as plain casts.
	/// </summary>
	public enum ClinicalSigns
	{
		NoSigns = 0,
		Death = 100,
		Death_Sudden = 101,
		Death_Sporadic = 102,
		Death_Persistent = 103,
		Depression = 200,
		Anorexia = 300,
		Weakness = 400,
		RuffledFeathers = 500,
		RuffledFeathers_HeadWithdrawn = 501,
		RuffledFeathers_DroopyWings = 502,
		Huddling = 600,
		Unthriftiness = 700,
		LethargyListlessness = 800,
		Emaciation = 900,
		Emaciation_AndDehydration = 901,
		PoorGrowth = 1000,
		PoorGrowth_Stunting = 1001,
		PoorGrowth_ReducedWeightGain = 1002
	}
}
