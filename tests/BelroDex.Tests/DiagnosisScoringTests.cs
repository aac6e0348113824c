using System.Collections.Generic;
using System.Linq;
using AndroidHost;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The rules of DiseaseDiagnosis's scoring on the shipped data: 10 points for how much of the
	/// selection fits, 10 for the classical signs covered, 79 for the specific ones, and the two penalties.
	/// </summary>
	public class DiagnosisScoringTests
	{
		#region Helpers

		/// <summary>
		/// Diagnoses the signs as the diagnosis screen does, once the app has loaded its data, and returns
		/// the results by disease name.
		/// </summary>
		private static Dictionary<string, DiagnosisResult> Diagnose(bool Weights, bool Strict, params int[] Signs)
		{
			// DiseaseDiagnosis works on the app's loaded data, so Home must be reached before any
			// diagnosis.
			Device.StartToHome();
			return Phone.Run(() => new DiseaseDiagnosis(Signs.Select(S => (ClinicalSigns)S).ToList(), Weights, Strict)
				.PerformDiagnosisAndReturnResults().ToDictionary(R => R.DiseaseName));
		}

		#endregion

		[Fact]
		public void ScoreAddsTheSelectionFitTheClassicalShareAndTheSpecificShare()
		{
			DiagnosisResult Newcastle = Diagnose(false, false, 200, 1200)["Newcastle Disease"];
			// Both chosen signs match, so the selection fit gives the full 10. Classical coverage
			// adds 10 and the specific share is 79/12, about 6.58, for a total near 26.58.
			Assert.Equal(10f + 10f + 79f / 12, Newcastle.Score, 3);
			Assert.Equal(new[] { ClinicalSigns.Depression, (ClinicalSigns)1200 }, Newcastle.MatchedClinicalSigns.ToArray());
			// Newcastle has 13 signs (see the no-match case), so two matched leaves 11.
			Assert.Equal(11, Newcastle.UnMatchedClinicalSigns.Count);
		}

		[Fact]
		public void NoMatchingSignScoresZeroAndLeavesEverySignUnmatched()
		{
			Dictionary<string, DiagnosisResult> Results = Diagnose(false, false, 1700);
			Assert.Equal(6, Results.Count);
			// Every disease is still returned, even at zero, which is why all six results are
			// listed while only one scores above zero.
			Assert.Equal(new[] { "Fowl Cholera" }, Results.Values.Where(R => R.Score > 0).Select(R => R.DiseaseName));
			Assert.Empty(Results["Newcastle Disease"].MatchedClinicalSigns);
			Assert.Equal(13, Results["Newcastle Disease"].UnMatchedClinicalSigns.Count);
		}

		[Fact]
		public void StrictScoringKeepsOnlySymptomsAndDeathKinds()
		{
			Assert.All(Diagnose(false, true, 1201).Values, R => Assert.Equal(0f, R.Score));
			DiagnosisResult Newcastle = Diagnose(false, true, 1200)["Newcastle Disease"];
			// Under strict scoring only 6 of the signs count. One match gives 10 + 79/6, about
			// 23.17.
			Assert.Equal(10f + 79f / 6, Newcastle.Score, 3);
			Assert.Equal(6, Newcastle.UnMatchedClinicalSigns.Count);
		}

		[Fact]
		public void WeightsCountEachSymptomByTheDiseasesWeightAndAttributesAsOne()
		{
			// A weight of 3 on the matched symptom against a weighted total of 18 gives 30 + 3/18
			// × 79, about 43.17.
			Assert.Equal(3f * 10 + 3f / 18 * 79, Diagnose(true, false, 1200)["Newcastle Disease"].Score, 3);
		}

		[Fact]
		public void ADiseaseWithoutDiagnosisWeightsWeighsEachSymptomAsOne()
		{
			Disease Unweighted = new Disease("7|Test Disease|-|Viral|Chickens|All ages|Worldwide|High|High|Sudden Death^Depression|Fowl Pox|-|-|-");
			Assert.Equal(1m, Unweighted.FindDiagnosisWeight("Depression"));
		}

		[Fact]
		public void MoreSignsThanTheDiseaseHasAreHalvedByTheExcess()
		{
			float Base = 3f / 5 * 10 + 79f;
			// The base is 3/5 × 10 + 79 = 85. The excess halves it twice over, giving 42.5 + 21.25
			// = 63.75.
			Assert.Equal(Base / 2 + Base / 2 / 2, Diagnose(false, true, 1400, 1300, 1500, 200, 1100)["Infectious Coryza"].Score, 3);
		}

		[Fact]
		public void AHighScoreFromUnderHalfTheDiseasesSignsIsHalvedByTheShortfall()
		{
			float Base = 10f + 79f;
			// The base is 89. The shortfall adds only a ninth of the halved part, giving 44.5 +
			// 44.5/9, about 49.44.
			Assert.Equal(Base / 2 + Base / 2 / 9, Diagnose(false, false, 1600, 1601, 103)["Coccidiosis"].Score, 3);
		}
	}
}
