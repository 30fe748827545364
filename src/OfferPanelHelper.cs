/*
 * Delays offer panel work through Invoke: the check runs after 0.5 s and recentering after 0.05 s.
 */
using UnityEngine;

public class OfferPanelHelper : MonoBehaviour 
{
	public UICenterOnChild grid;
	public UIDragScrollView scrollView;

	public static OfferPanelHelper inst{ get; private set; }


	void Start()
	{
		if(inst != null)
		{
			return;
		}

		inst = this;
	}

	public	void CheckOffer()
	{
		Invoke("_CheckOffer", 0.5f);
	}

	public void Recenter()
	{
		Invoke("_Recenter", 0.05f);
	}

	void _Recenter()
	{
		// The integer division picks the middle entry: 5 players give index 2.
		Ngui.inst.OfferPanel.selectIndex = Ngui.inst.OfferPanel.PlayersList.Count/2;
		grid.CenterById(Ngui.inst.OfferPanel.selectIndex);

	}

	void _CheckOffer()
	{
		Ngui.inst.OfferPanel.CheckOffer();
	}


}
