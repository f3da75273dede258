/*
 * Scores a run by height: points are the tracked body's y position, truncated to an int.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeightScoreManager : BaseScoreManager {

	// Use this for initialization
	void Start () {
        
        base.Start();
    }

    public override int GetPoints()
    {
        return (int)target.transform.position.y;
    }
}
