using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Uses the base scoring unchanged, so points come only from SetPoints and IncPoints.
/// </summary>
public class ColumnsScoreManager : BaseScoreManager {

	// Use this for initialization
	void Start () {
        base.Start();
    }
}
