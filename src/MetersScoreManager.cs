/*
 * Scores a run by distance: points are the tracked body's x position, truncated to int.
 */
using UnityEngine;
using UnityEngine.UI;

public class MetersScoreManager : BaseScoreManager {

	// Use this for initialization
	void Start () {
        base.Start();
    }

    public override int GetPoints()
    {
        return (int)target.transform.position.x;
    }
}
