/*
 * Drives one power-up button. Each frame it shows the available count and enables or disables the
 * button from game state and that power-up's own conditions. It flashes as a hint after being
 * usable and worthwhile for a while. The count adds the stored spec to a temporary extra from
 * AddExtra, which UseExtra spends and WinLevel turns into stock. Reset clears the extra and can
 * lock the power-up when a given level has no points.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupButton : MonoBehaviour
{
	public const int ANNIHILATION = 0;

	public const int UNTOUCHABLE = 1;

	public const int FIRS_AID = 2;

	public Text count;

	public Button button;

	public GameObject flash;

	public GameObject hint;

	public int id = -1;

	public Sprite[] backButtonSprite;

	/// <summary>
	/// Starts at −100 so the first Update always sees a change and refreshes the display.
	/// </summary>
	private int _count = -100;

	private float _lockTime;

	private float _time;

	private int _extra;

	private bool canUse = true;

	public void Update()
	{
		// A negative extra counts as zero; a locked button reports −1, which hides the count.
		int available = Upgrade.GetSpec(id) + Mathf.Max(_extra, 0);
		if (!canUse)
		{
			available = -1;
		}
		if (_count != available)
		{
			_count = available;
			count.text = Mathf.Min(99, _count).ToString();
			if (_count >= 0)
			{
				count.transform.parent.gameObject.SetActive(true);
				(button.targetGraphic as Image).sprite = backButtonSprite[1];
			}
			else
			{
				count.transform.parent.gameObject.SetActive(false);
				button.interactable = false;
				flash.SetActive(false);
				(button.targetGraphic as Image).sprite = backButtonSprite[0];
			}
		}
		bool disabled = GameLogic.isEnd || GameLogic.isStartingLevel || _count < 0;
		// A hint is only worthwhile while at least seven enemies are alive.
		bool worthUsing = BaseEnemy.all.Count >= 7;
		switch (id)
		{
		case ANNIHILATION:
			disabled = disabled || !GameLogic.CanAnnihilation();
			// Of the two attack power-ups only the one with more stock is hinted; a tie goes to
			// annihilation.
			worthUsing = worthUsing && Upgrade.GetSpec(UNTOUCHABLE) <= Upgrade.GetSpec(ANNIHILATION);
			break;
		case UNTOUCHABLE:
			if (!GameLogic.isPause && _lockTime > 0f)
			{
				_lockTime -= Time.deltaTime;
			}
			disabled = disabled || _lockTime > 0f;
			worthUsing = worthUsing && Upgrade.GetSpec(ANNIHILATION) < Upgrade.GetSpec(UNTOUCHABLE);
			break;
		case FIRS_AID:
			disabled = disabled || !Fertilizer.CanRestore();
			worthUsing = !disabled && Fertilizer.GetCount() <= 2;
			break;
		}
		// Acts only when the wanted state differs from the button's current interactable state.
		if (disabled ^ !button.interactable)
		{
			if (disabled)
			{
				ColorBlock colors = button.colors;
				// Gray when disabled with stock left, white when out of stock.
				colors.disabledColor = ((_count >= 0) ? Color.gray : Color.white);
				button.colors = colors;
			}
			button.interactable = !disabled;
			if (!button.interactable)
			{
				_time = 0f;
			}
		}
		if (!GameLogic.isPause)
		{
			_time += Time.deltaTime;
			// After 12 seconds of continuous availability the flash turns on. Setting time to −4
			// keeps it lit until time climbs back to zero, four seconds later.
			if (_time > 12f && button.interactable && worthUsing)
			{
				_time = -4f;
				flash.SetActive(true);
			}
			if (_time >= 0f)
			{
				flash.SetActive(false);
			}
		}
	}

	public void AddExtra()
	{
		// Grants two extra uses and raises a negative stock to zero.
		_extra = 2;
		if (Upgrade.GetSpec(id) < 0)
		{
			Upgrade.AddSpec(id, -Upgrade.GetSpec(id));
		}
		canUse = true;
	}

	public void WinLevel()
	{
		if (_extra > 0)
		{
			Upgrade.AddSpec(id, _extra);
			_extra = 0;
		}
	}

	public void Reset()
	{
		_extra = 0;
		switch (id)
		{
		case ANNIHILATION:
			if (APvDZ_Progress.GetLevelPoints(0, 23) <= 0)
			{
				canUse = false;
			}
			break;
		case UNTOUCHABLE:
			if (APvDZ_Progress.GetLevelPoints(0, 12) <= 0)
			{
				canUse = false;
			}
			break;
		case FIRS_AID:
			if (APvDZ_Progress.GetLevelPoints(0, 16) <= 0)
			{
				canUse = false;
			}
			break;
		}
		ColorBlock colors = button.colors;
		colors.disabledColor = Color.white;
		button.colors = colors;
	}

	public bool UseExtra()
	{
		// Decrements first, so with 2 extras two calls return true and the third returns false.
		return --_extra >= 0;
	}

	public void SetLockTime()
	{
		_lockTime = 3f;
	}
}
