/*
 * Draws health as a row of hearts, two health points per heart and one per half.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartHolder : MonoBehaviour
{
	public Heart[] hearts;

	public GameObject heartFlash;

	public Sprite heartRed;

	public Sprite heartWhite;

	/// <summary>
	/// Example: amount 3 and max 6 halve to 1.5 and 3, so three hearts show: the first full, the
	/// second red on the left half only, and the third all white. The flash shows only when health
	/// is above 0 and at most 1.
	/// </summary>
	public void SetHearts(float amount, float max)
	{
		amount /= 2f;
		max /= 2f;
		for (int i = 0; i < this.hearts.Length; i++)
		{
			if (i + 1 > max)
			{
				this.hearts[i].gameObject.SetActive(false);
			}
			else
			{
				this.hearts[i].gameObject.SetActive(true);
				this.hearts[i].left.sprite = this.heartRed;
				this.hearts[i].right.sprite = this.heartRed;
				if (i + 0.5f > amount)
				{
					this.hearts[i].left.sprite = this.heartWhite;
				}
				if (i + 1f > amount)
				{
					this.hearts[i].right.sprite = this.heartWhite;
				}
			}
		}
		this.heartFlash.SetActive(amount <= 0.5f && amount > 0f);
	}
}
