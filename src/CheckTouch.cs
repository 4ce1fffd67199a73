/*
 * Reads the first touch and turns it into a swipe: a Swipe record starts on Began, gets its end on
 * Moved, Ended or Canceled, and is classified by AnalyzeSwipe. Once a direction is recognised,
 * currentSwipe is cleared, so one gesture is classified only once until the next Began.
 */
using UnityEngine;

public class CheckTouch : MonoBehaviour 
{
    /// <summary>
    /// Enum options for a swipe
    /// </summary>
    public enum SwipeDir
    {
        Up = 0,
        Down = 1,
        Left = 2,
        Right = 3,
        None = 4
    }
	/// <summary>
	/// Null between gestures and after a recognised swipe; later Moved events of the same touch are
	/// then ignored.
	/// </summary>
	private Swipe currentSwipe;

	 
    public void HandleControls()
    {
        // User has initiated something
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];

            // Start of a new touch
            if (touch.phase == TouchPhase.Began)
            {
                this.currentSwipe = new Swipe();
                this.currentSwipe.start = touch.position;
                this.currentSwipe.startTime = Time.time;
            }

            // The touch action has finished
            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (this.currentSwipe != null)
                {
                    // Set the touch data for the end of the touch
                    this.currentSwipe.endTime = Time.time;
                    this.currentSwipe.end = touch.position;

                    // Find out what has happened
                        SwipeDir direction = AnalyzeSwipe(this.currentSwipe);
                        if (direction != SwipeDir.None)
                        {
                            this.currentSwipe = null;
                        }
                }
            }

            // Skipped once a swipe has been recognised, because currentSwipe is already null then.
            if (touch.phase == TouchPhase.Ended)
            {
                if (this.currentSwipe != null)
                {
                    this.currentSwipe.endTime = Time.time;
                    this.currentSwipe.end = touch.position;
                }
            }
        }
	}
    private SwipeDir AnalyzeSwipe(Swipe swipe)
    {
        // Both points are projected 2 units in front of Camera.main, and a swipe is accepted only
        // if they are at least 5 world units apart there.
        Vector3 nearClip = Camera.main.ScreenToWorldPoint(new Vector3(swipe.start.x, swipe.start.y, 2f));

        if (Vector3.Distance(Camera.main.ScreenToWorldPoint(new Vector3(swipe.end.x, swipe.end.y, 2f)), nearClip) < 5)
            return SwipeDir.None;

        // Work out what type of swipe this is
		Vector3 vec = swipe.end - swipe.start;
        // The direction whose axis has the largest positive dot product wins. The strict > keeps
        // the earlier one on ties, so a drag of (3,3) reports Up, because Right's 3 is not greater
        // than 3.
        SwipeDir swipeDir = SwipeDir.None;
        float val = 0;

        float dot = Vector3.Dot(vec, Vector3.up);
		if (dot > val)
        {
            val = dot;
            swipeDir = SwipeDir.Up;
        }
        dot = Vector3.Dot(vec, Vector3.down);
		if (dot > val)
        {
            val = dot;
            swipeDir = SwipeDir.Down;
        }
        dot = Vector3.Dot(vec, Vector3.left);
		if (dot > val)
        {
            val = dot;
            swipeDir = SwipeDir.Left;
        }
        dot = Vector3.Dot(vec, Vector3.right);
		if (dot > val)
        {
            val = dot;
            swipeDir = SwipeDir.Right;
        }

        return swipeDir;
    }


	// Class to handle swipe data
	public class Swipe
	{
		/// <summary>
		/// Screen pixel positions taken from touch.position, with z left at 0.
		/// </summary>
		public Vector3 start;
		public Vector3 end;
		public float startTime;
		public float endTime;
	}
}
