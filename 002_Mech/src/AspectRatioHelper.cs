/*
 * Maps a width/height ratio to one of twelve AspectRatio values: six landscape and six portrait.
 * Each value is matched within a fixed tolerance. An unmatched ratio keeps the Wide16x10 default,
 * and in edit mode it also logs an error. During play, an unmatched ratio beyond either end of the
 * supported range is clamped to 16:9 or 9:16.
 */
using DortebexGames.UnityCommons.Util;

/// <summary>
/// Determines if the given width and height are based on a common aspect ratio that is used in games.
/// </summary>
public static class AspectRatioHelper{

    /// <summary>
    /// Each shape has a landscape constant (width over height above 1) and a portrait one (its
    /// reciprocal), because the value tested is always width divided by height.
    /// </summary>
    private const float RATIO_3x4   = (3f / 4f);
    private const float RATIO_4x3   = (4f / 3f); // 1.33
    private const float RATIO_3x2   = (3f / 2f); // 1.5
    private const float RATIO_2x3   = (2f / 3f); // 0.66
    private const float RATIO_16x9  = (16f / 9f); // 1.77
    private const float RATIO_9x16  = (9f / 16f); // 0.5625
    private const float RATIO_16x10 = (16f / 10f); // 1.6
    private const float RATIO_10x16 = (10f / 16f); // 0.625
    private const float RATIO_5x3   = (5f / 3f); // 1.66
    private const float RATIO_3x5   = (3f / 5f); // 0.6
    private const float RATIO_5x4   = (5f / 4f); // 1.25
    private const float RATIO_4x5   = 4f / 5f; // 0.8
	
	/// <summary>
	/// This is the max that two floats can differ by in which they will still be regarded as equal.
	/// </summary>
	private const float MAX_DIFFERENCE = 0.01f;
	
	/// <summary>
	/// A zero height makes the quotient infinite (or NaN when both are zero). Infinity matches
	/// nothing and during play clamps to Wide16x9, while NaN fails every comparison and stays
	/// Wide16x10.
	/// </summary>
	public static AspectRatio GetAspectRatio(float width, float height){
		return GetAspectRatio(width / height);
	}

    /// <summary>
    /// Determines the aspect ratio based on the given ratio.
    /// </summary>
    public static AspectRatio GetAspectRatio(float aspectRatioToFind){
        // Wide16x10 is the result for anything unmatched that no later branch reassigns, e.g. 1.4
        // during play.
        AspectRatio aspectRatio = AspectRatio.Wide16x10;
        // The nearest targets, 0.6 and 0.625, lie 0.025 apart, so the 0.01 windows never overlap
        // and the test order cannot change the result. Example: 1366x768 gives 1.7786, within 0.01
        // of 1.7778, so it becomes Wide16x9.
        if(System.Math.Abs(aspectRatioToFind - RATIO_10x16) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Tall10x16;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_16x10) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Wide16x10;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_5x3) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Wide5x3;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_3x5) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Tall3x5;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_5x4) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Wide5x4;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_4x5) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Tall4x5;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_16x9) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Wide16x9;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_9x16) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Tall9x16;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_2x3) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Tall2x3;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_3x2) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Wide3x2;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_3x4) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Tall3x4;
        }
		else if(System.Math.Abs(aspectRatioToFind - RATIO_4x3) < MAX_DIFFERENCE){
            aspectRatio = AspectRatio.Wide4x3;
        }
		else if(!UnityEngine.Application.isPlaying){
            UnityEngine.Debug.LogError("Unsupported aspect ratio: "+aspectRatioToFind+" Add support for it!");
        }
		else if(aspectRatioToFind > RATIO_16x9){
            aspectRatio = AspectRatio.Wide16x9;
        }
		else if(aspectRatioToFind < RATIO_9x16)
		{
            aspectRatio = AspectRatio.Tall9x16;
        }//else we are between the aspect ratios we support.
        return aspectRatio;
    }
}
