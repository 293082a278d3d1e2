/*
 * Each frame, places a marker over a cell of the current drawing. It starts showing once the
 * drawing has patata time and a round is done or the countdown has ended. It hides below the
 * screen when play ends, the drawing is gone or the patata explodes. While shown, it glides from
 * the previous cell to the current one and grows.
 */
using UnityEngine;

public class PatataBomb : MonoBehaviour
{
    public AnimationCurve ac;

	int
		x,
		y,
		x2,
		y2,
		i,
		i2;

	bool showing = true;

	void Update()
	{
		if (!showing && (Game2.instance.inGame && Game2.instance.currentDrawing != null && Game2.instance.currentDrawing.patataTime > 0f) &&
			(Game2.instance.roundsDone > 0 || Game2.instance.currentDrawing.countDown <= 0f))
		{
			showing = true;

			x = Game2.instance.currentDrawing.patataX;
			y = Game2.instance.currentDrawing.patataY;
			i = Game2.instance.currentDrawing.patataInput;

			x2 = Game2.instance.currentDrawing.patataX;
			y2 = Game2.instance.currentDrawing.patataY;
			i2 = Game2.instance.currentDrawing.patataInput;
		}
		if(showing)
		{
			if ((!Game2.instance.inGame || Game2.instance.currentDrawing == null) || Game2.instance.currentDrawing.patataExploded)
			{
				showing = false;
				transform.position = new Vector3(0f, -20f, 0f);
			}
		}
		if(showing)
		{
			if (Game2.instance.currentDrawing != null)
			{
				// When the cell or input changes, the old cell becomes the start point of the
				// glide.
				if(x != Game2.instance.currentDrawing.patataX || y != Game2.instance.currentDrawing.patataY || i != Game2.instance.currentDrawing.patataInput)
				{
					x2 = x;
					y2 = y;
					i2 = i;
					x = Game2.instance.currentDrawing.patataX;
					y = Game2.instance.currentDrawing.patataY;
					i = Game2.instance.currentDrawing.patataInput;
				}
			}
			// Cells are indexed column by column: with height 5, x=2 and y=3 give index 13.
			CubiInstance c = Game2.instance.reflex_quad[i].instances[x * Game2.instance.reflex_quad[i].original.height + y];
			Vector3 p = c.transform.position;
			Vector3 p2 = Game2.instance.reflex_quad[i2].instances[x2 * Game2.instance.reflex_quad[i2].original.height + y2].transform.position;
			// With patataTransition 0.25 of a max of 1, t is 0.75, three quarters of the way to
			// the current cell.
			float t = 1f - Game2.instance.currentDrawing.patataTransition / Game2.instance.currentDrawing.patataTransitionMax;
			transform.position = Vector3.Lerp(p2, p, t);
			// Scale is 1 when patataTime equals its max and 2 when it reaches zero.
			float baseScale = Mathf.Lerp(1f, 2f, 1f - Game2.instance.currentDrawing.patataTime / Game2.instance.currentDrawing.patataTimeMax);
			float extra = ac.Evaluate(t);
			transform.localScale = Vector3.one * baseScale * extra; // see the extra scale tho
			transform.localRotation = c.transform.localRotation;
		}
	}

}
