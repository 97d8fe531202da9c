/*
 * Pops up the points from each "ShotScored" event: 0 shows "Miss!", other values show "+n", and -1
 * is ignored. The text starts transparent and becomes visible only through its animation.
 */
using UnityEngine;

public class ScoreText : MonoBehaviour 
{
    public SpriteText scoreText;

	void Start () 
    {
        Messenger.AddListener<int>("ShotScored",OnShotScored);
        Color c = new Color(1,1,1,0);
        scoreText.renderer.material.color = c;
        scoreText.Hide(false);
	}

    void OnShotScored(int score)
    {
        if(score == -1)
            return;

        if(score == 0)
        {
            scoreText.Text = "Miss!";
        }
        else
        {
            scoreText.Text = "+"+score.ToString();
        }
        scoreText.animation.Play();
    }
	
	void Update () 
    {
	}
}
