/*
 * Draws a stat bar by clipping a full-size texture to its filled fraction. SimpleStatBar shrinks a
 * scroll view's visible rect and scrolls its content so that the kept slice sits on the side that
 * does not drain. The emptySkin property builds a skin once, a copy of the skin in use with every
 * vertical scrollbar style set to none, so the clipping view shows no scrollbar; that skin is
 * assigned to GUI.skin for each bar and the caller's skin is restored afterwards.
 */
using UnityEngine;
 
public static class Stats
{
	private static GUISkin _empty = null;
	private static GUISkin emptySkin
	{	
		get
		{
			// Built on first use and cached in _empty for later calls.
			if (_empty == null) {
				_empty = (GUISkin)Object.Instantiate(GUI.skin);
				_empty.customStyles = new GUIStyle[3];
				GUIStyle buttonStyle = new GUIStyle(GUIStyle.none);
				buttonStyle.name = "verticalscrollbardownbuttonthumb";
				_empty.customStyles[0] = buttonStyle;

				buttonStyle = new GUIStyle(GUIStyle.none);
				buttonStyle.name = "verticalscrollbardownbuttonupbutton";
				_empty.customStyles[1] = buttonStyle;

				buttonStyle = new GUIStyle(GUIStyle.none);
				buttonStyle.name = "verticalscrollbardownbuttonthumb";
				_empty.customStyles[2] = buttonStyle;

				buttonStyle = new GUIStyle(GUIStyle.none);
				buttonStyle.name = "verticalscrollbardownbuttondownbutton";
				_empty.customStyles[2] = buttonStyle;

				_empty.verticalScrollbar         = GUIStyle.none;
				_empty.verticalScrollbarThumb    = GUIStyle.none;
				_empty.verticalScrollbarUpButton = GUIStyle.none;
				_empty.verticalScrollbarDownButton = GUIStyle.none;
				
			}
			return _empty;
		
		}
	}	 
	
    public enum DrainDirection
    {
        up,
        down,
        left,
        right
    }
	
    /// <summary>
    /// statPercentage is not clamped, so it is expected in 0 to 1. Example for right with a
    /// 200-wide bar at 0.25: the view moves 150 right, the content scrolls by 150 and the width
    /// becomes 50, showing the texture's rightmost 50 pixels. With left, the leftmost 50 are kept.
    /// </summary>
    public static void SimpleStatBar(Rect bar, Texture barTexture, float statPercentage, DrainDirection dir)
    {
        Rect viewRect = bar;
        Vector2 viewOffset = Vector2.zero; 
		
        switch (dir)
        {
            case DrainDirection.right:
                // Both shifts use the full width, so they must run before the width is scaled.
                viewRect.x += viewRect.width * (1 - statPercentage);
                viewOffset.x += viewRect.width * (1 - statPercentage);
                viewRect.width *= statPercentage;
                break;
            case DrainDirection.left:
                viewRect.width *= statPercentage;
                break;
            case DrainDirection.down:
                viewRect.y += viewRect.height * (1 - statPercentage);
                viewOffset.y += viewRect.height * (1 - statPercentage);
                viewRect.height *= statPercentage;
                break;
            case DrainDirection.up:
                viewRect.height *= statPercentage;
                break;
        }
		
        // The content rect is in the scroll view's own coordinates, so the texture is drawn from
        // its origin at full size and the offset picks the visible slice.
        bar.x = 0; 
        bar.y = 0;

		GUISkin skin = GUI.skin;
		GUI.skin = emptySkin;
		// Horizontal cases pass none for both scrollbar styles directly, while vertical cases rely
		// on the empty skin's scrollbar styles.
		if (dir == DrainDirection.down || dir == DrainDirection.up)
			GUI.BeginScrollView(viewRect,viewOffset,bar);
		else
			GUI.BeginScrollView(viewRect,viewOffset,bar,GUIStyle.none, GUIStyle.none);
					
        GUI.DrawTexture(bar, (Texture2D)barTexture);

        GUI.EndScrollView();
		GUI.skin = skin;
    }
	
}
