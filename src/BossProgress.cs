using UnityEngine;

/// <summary>
/// The boss's health bar on a boss level's goal: SetProgress fills it to the boss's health at that
/// moment, and each frame after it shrinks with the health left.
/// </summary>
public class BossProgress : MonoBehaviour
{
	public tk2dSlicedSprite bar;
	public TMPro.TextMeshPro healthText;
	public float fullWidth = 172f;

	private int maxHealth;

	public void SetProgress()
	{
		maxHealth = JMFUtils.GM.BossHealth;
		Show(maxHealth);
	}

	private void Update()
	{
		if (maxHealth > 0)
		{
			Show(JMFUtils.GM.BossHealth);
		}
	}

	private void OnDisable()
	{
		maxHealth = 0;
	}

	private void Show(int health)
	{
		health = Mathf.Max(0, health);
		healthText.text = health.ToString();
		float width = maxHealth > 0 ? fullWidth * health / maxHealth : 0f;
		bar.dimensions = new Vector2(width, bar.dimensions.y);
	}
}
