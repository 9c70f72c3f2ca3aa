using UnityEngine;
using Xunit;

public class JudgmentTests
{
	private static readonly GameContext gameContext = new GameObject("GameContext").AddComponent<GameContext>();

	private static readonly JudgmentManager judgment = new JudgmentManager();

	private static int Rate(int card, Vector3 start, Vector3 end) => judgment.GetAccuracyRate(gameContext, card, start, end);

	[Fact]
	public void ASwipeAlongACardsLineScoresFullEitherWay()
	{
		for (int card = 0; card < 96; card++)
		{
			Assert.Equal(100, Rate(card, judgment.GetStartPoint(card), judgment.GetEndPoint(card)));
			Assert.Equal(100, Rate(card, judgment.GetEndPoint(card), judgment.GetStartPoint(card)));
		}
	}

	[Fact]
	public void ASwipeFarFromTheLineOrAcrossItScoresLow()
	{
		Assert.True(Rate(0, new Vector3(20, 20, 0), new Vector3(460, 40, 0)) < 75);
		// Card 0 runs from (228, 492) to (215, 292): a level swipe through its middle meets few of
		// its points at the wrong angle.
		Assert.True(Rate(0, new Vector3(120, 392, 0), new Vector3(320, 392, 0)) < 75);
	}
}
