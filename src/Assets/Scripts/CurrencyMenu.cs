/*
 * Shows the coin and medal totals in two Text labels. Start subscribes to Upgrade's change events
 * and then pushes the current totals, so the labels are right before any change arrives. OnDestroy
 * removes the same handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class	CurrencyMenu : BaseMenu
{
    public Text coinsCount;
    public Text medalsCount;
    
    public virtual void	Start()
    {
        Upgrade.onChangeCoins 		+= OnChangeCoins;
        OnChangeCoins(Upgrade.GetCoins());
        Upgrade.onChangeMedals 		+= OnChangeMedals;
        OnChangeMedals(Upgrade.GetMedals());
    }

    public virtual void OnDestroy()
    {
        Upgrade.onChangeCoins 		-= OnChangeCoins;
        Upgrade.onChangeMedals 		-= OnChangeMedals;
    }

    protected virtual void	OnChangeCoins(int value)
    {
        coinsCount.text = value.ToString();
    }
    protected virtual void	OnChangeMedals(int value)
    {
        medalsCount.text = value.ToString();
    }
}
