/*
 * Decides when to ask for a store review, keeping its progress in PlayerPrefs. _step holds 1 + the
 * index of the next entry in review_level_numbers to check; 0 means never ask again. Leave()
 * consults MustShow() and shows a two-button dialog. ReviewCallback() opens the link and switches
 * the prompt off when button 1 is chosen.
 */
using UnityEngine;

public static class Review_APvDZ
{
	private static string _KEY_REVIEW = "APvDZ_Reviw";

	private static int _step
	{
		get
		{
			return PlayerPrefs.GetInt(_KEY_REVIEW, 1);
		}
		set
		{
			PlayerPrefs.SetInt(_KEY_REVIEW, value);
			PlayerPrefs.Save();
		}
	}

	public static bool MustShow(int number)
	{
		if (string.IsNullOrEmpty(APvDZ_Platform.review_link))
		{
			return false;
		}
		// The default _step of 1 gives index 0. A _step of 0 gives -1, which fails the range
		// check, so the prompt is never shown again.
		int step = _step - 1;
		if (step >= 0 && step < APvDZ_Platform.review_level_numbers.Length)
		{
			for (int i = step; i < APvDZ_Platform.review_level_numbers.Length; i++)
			{
				// Compares number + 1 with each entry from step onward. With entries {5, 10} and
				// number 4, index 0 matches and _step becomes 1.
				if (number + 1 == APvDZ_Platform.review_level_numbers[i])
				{
					_step = i + 1;
					return true;
				}
			}
		}
		return false;
	}

	public static void Leave(int number = 0)
	{
		Debug.Log("Review_APvDZ " + number);
		if (!MustShow(number))
		{
			return;
		}
		Debug.LogWarning("Review_APvDZ SHOW");
		// MustShow left _step at i + 1, which would match the same entry again. Adding one moves
		// the next search past it.
		_step++;
		string[] lines = LocalizedTexts.GetValue(TEXT_ID.RATE_US).Split('\n');
		Tips.Instance.setMessDia(lines[1], lines[2], () => ReviewCallback(1), lines[3], () => ReviewCallback(0), lines[0]);
	}

	public static void ReviewCallback(int index)
	{
		Debug.Log("Review_APvDZ ClickedButtonAtIndex " + index);
		switch (index)
		{
		case 1:
			Application.OpenURL(APvDZ_Platform.review_link);
			_step = 0;
			break;
		}
	}
}
