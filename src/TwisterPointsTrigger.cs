using UnityEngine;

public class TwisterPointsTrigger : MonoBehaviour 
{
    public int countPoints;

    // Use this for initialization
    void Start() 
    {
    }

    // Update is called once per frame
    void Update() 
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        BaseScoreManager scoreManager = FindObjectOfType<BaseScoreManager>();
        if(scoreManager)
        {
            scoreManager.SetPoints(countPoints);
        }
    }
}
