/*
 * Turns two-finger touch into bow input while State is Playing. Movement of the second touch
 * builds the draw (vertical) and the drift (horizontal); both are scaled to percentages and
 * broadcast as "Drawing". When fewer than two touches remain, the shot fires if drawn past half
 * and is cancelled otherwise. arrowLoaded blocks drawing from a shot until "ShotScored" or
 * "ArrowResetView".
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
    public CameraChanger cameraChanger;
    public UIPanelManager uiPanelManager;
    public float drawnPercentage;
    public float driftPercentage;

    public float maxDrawDelta = 10;
    public float maxDriftDelta = 10;

    private float drawn;
    private bool drawing;
    private float drift;

    public bool arrowLoaded = true;

	void Start () 
    {
        Messenger.AddListener<int>("ShotScored",OnShotScored);
        Messenger.AddListener("ArrowResetView",OnArrowResetView);
	}

    void OnArrowResetView()
    {
        arrowLoaded = true;
    }

    void OnShotScored(int score)
    {
        arrowLoaded = true;
    }
	
	void Update ()
{
        if(GameManager.State == GameManager.GameState.Playing)
        {
            //get first touch movement delta
            if(Input.touchCount > 1)
            {
                if(!arrowLoaded)
                {
                    return;
                }



                if(!drawing)
                    SoundPlayer.Play(1);
                drawing = true;

                Touch t = Input.GetTouch(1);
                drawn += t.deltaPosition.y;
                drift += t.deltaPosition.x;

                //don't allow over drawing
                if(drawn > 0)
                    drawn = 0;

                // Each value is divided by its max delta; with maxDriftDelta 10, a drift of 25
                // gives 2.5, which is then clamped to 1. Drift is held within -1 to 1, while the
                // draw percentage is capped only from above.
                driftPercentage = drift/maxDriftDelta;
                drawnPercentage= drawn/maxDrawDelta;

                //validate drawn percentage
                if(drawnPercentage > 1)
                    drawnPercentage = 1;
                
                if(driftPercentage > 1)
                    driftPercentage = 1;

                if(driftPercentage < -1)
                    driftPercentage = -1;

                Messenger.Broadcast("Drawing",drawnPercentage,driftPercentage);
                
            }

            //if the second touch looses contact, fire the bow!
            if(Input.touchCount < 2 && drawing)
            {
                drawing = false;
                drawn = 0;
                drift = 0;
                // Only a draw above half counts as a shot; anything less reloads without firing.
                if(drawnPercentage > 0.5f)
                {
                    SoundPlayer.Play(2);
                    arrowLoaded = false;
                    Messenger.Broadcast("Released");
                    Messenger.Broadcast("Fired");
                }
                else
                {
                    Messenger.Broadcast("DrawingCancelled");
                    arrowLoaded = true;
                }
            }
        }
	}
}
