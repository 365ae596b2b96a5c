using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ball on an analysis screen: the ball is coloured by its draw count, and its outer ring is
/// filled and coloured by its recency-weighted total.
/// </summary>
public class AnalysisNumber : MonoBehaviour {

	public Image ball;
	public Image outer;

	public void SetColor (Color color) {
		ball.color = color;
	}

	public void SetOuter (float fill, Color color) {
		outer.fillAmount = fill;
		outer.color = color;
	}
}
