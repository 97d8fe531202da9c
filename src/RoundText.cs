/*
 * Shows each round's title on "RoundChanged" by restarting the text's animation; Start makes the
 * text transparent so that only the animation reveals it.
 */
using UnityEngine;

public class RoundText : MonoBehaviour 
{
    public SpriteText roundText;

	void Start () 
    {
        Messenger.AddListener<Player.Round>("RoundChanged",OnRoundChanged);
        Color c = new Color(1,1,1,0);
        roundText.renderer.material.color = c;
        roundText.Hide(false);
	}

    void OnRoundChanged(Player.Round r)
    {
        roundText.Text = r.roundTitle;
      
        roundText.animation.Stop();
        roundText.animation.Play();
    }
	
	void Update () 
    {
	}
}
