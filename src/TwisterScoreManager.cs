/*
 * A score manager that also stores itself in its own static instance once the base Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class TwisterScoreManager : BaseScoreManager {

    public static TwisterScoreManager instance = null;

	// Use this for initialization
	void Start () {
        base.Start();
        instance = this;
    }
}
