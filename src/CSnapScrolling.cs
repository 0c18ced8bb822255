/*
 * Horizontal snap carousel of character panels. Create lays the panels out in a row and records,
 * for each one, the content offset that brings it into the snap position. FixedUpdate finds the
 * panel nearest the current offset, scales every panel by its distance, and eases the content
 * toward the nearest panel while the user is not dragging. Whenever the nearest panel changes,
 * SetChar_info fills the character-select panel with its name, level or price. Create must run
 * before Open or FixedUpdate, because it allocates the position arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSnapScrolling : MonoBehaviour
{
	/// <summary>
	/// Gap in pixels between panels, and also the distance unit for the scaling in FixedUpdate.
	/// </summary>
	[Range(1f, 500f)]
	public int panOffset;

	[Range(1f, 20f)]
	public float snapSpeed;

	[Range(1f, 20f)]
	public float scaleSpeed;

	[Range(0f, 5f)]
	public float scaleOffset;

	[Header("Other Objects")]
	public GameObject panPrefab;

	public CCharacter_info[] instPans;

	private Vector2[] pansPos;

	private Vector2[] pansScale;

	private RectTransform contentRect;

	private Vector2 contentVector;

	public int selectedPanID;

	private bool isScrolling;

	public GameObject mpBackObj;

	public CMiddleUI mpMiddleUI;

	/// <summary>
	/// Starts at -1 so the first FixedUpdate sees a change and fills the character info once.
	/// </summary>
	public int mTempSelectNum = -1;

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		PansPosChk();
		gameObject.SetActive(true);
	}

	public void Create()
	{
		// Panels are taken in hierarchy order. pansPos[0] keeps its default zero, so the first
		// panel snaps at content x 0.
		instPans = GetComponentsInChildren<CCharacter_info>();
		contentRect = GetComponent<RectTransform>();
		pansPos = new Vector2[instPans.Length];
		pansScale = new Vector2[instPans.Length];
		for (int i = 0; i < instPans.Length; i++)
		{
			if (i != 0)
			{
				// Each panel sits one prefab width plus panOffset to the right of the previous
				// one. With width 300, offset 50 and the first at 0, x runs 0, 350, 700, and
				// pansPos holds the negated values 0, -350, -700.
				float x = instPans[i - 1].transform.localPosition.x + panPrefab.GetComponent<RectTransform>().sizeDelta.x + panOffset;
				instPans[i].transform.localPosition = new Vector2(x, instPans[i].transform.localPosition.y);
				pansPos[i] = -instPans[i].transform.localPosition;
			}
		}
	}

	/// <summary>
	/// Clears the locked look on the first panel with this mID: its material is removed, and a
	/// black tint is replaced.
	/// </summary>
	public void Change_info(int tID)
	{
		for (int i = 0; i < instPans.Length; i++)
		{
			if (instPans[i].mID != tID)
			{
				continue;
			}
			if (instPans[i].GetComponent<Image>().material != null)
			{
				instPans[i].GetComponent<Image>().material = null;
			}
			if (instPans[i].GetComponent<Image>().color == new Color(0f, 0f, 0f, 255f))
			{
				instPans[i].GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
			}
			break;
		}
	}

	/// <summary>
	/// Jumps the content straight to the panel's offset without easing; FixedUpdate then keeps it
	/// there, since that panel is now the nearest.
	/// </summary>
	public void Change(int tID)
	{
		for (int i = 0; i < instPans.Length; i++)
		{
			if (instPans[i].mID == tID)
			{
				contentRect.anchoredPosition = new Vector2(pansPos[i].x, contentRect.anchoredPosition.y);
				selectedPanID = i;
				break;
			}
		}
	}

	/// <summary>
	/// For an owned hero, shows the select view and switches the in-game ball's character.
	/// Otherwise it shows the price view and enables the buy button only when the player has enough
	/// of the currency given by PayType: 1 is gems, 2 is gold, and 3 leaves it disabled.
	/// </summary>
	public void SetChar_info(int tID)
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		if (CPlayerDataMgr.GetInst().FindHero(tID))
		{
			mpMiddleUI.mpCharSelect.mpValue.SetActive(false);
			mpMiddleUI.mpCharSelect.mpSelect.SetActive(true);
			mpMiddleUI.mpCharSelect.mpSelectBack.sprite = mpMiddleUI.mpCharSelect.mpSelectBackArray[(int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["Type"]];
			mpMiddleUI.mpMainUI.mpInGame.mpBall.Char_Change(tID);
			if (instPans[selectedPanID].GetComponent<Image>().material != null)
			{
				instPans[selectedPanID].GetComponent<Image>().material = null;
			}
			if (instPans[selectedPanID].GetComponent<Image>().color == new Color(0f, 0f, 0f, 255f))
			{
				instPans[selectedPanID].GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
			}
			if (CPlayerDataMgr.GetInst().mpHeroDic[tID].mLevel > 0)
			{
				mpMiddleUI.mpCharSelect.mpLevel.gameObject.SetActive(true);
				// A level above zero shows as, for example, "+3".
				mpMiddleUI.mpCharSelect.mpLevel.text = "+" + CPlayerDataMgr.GetInst().mpHeroDic[tID].mLevel;
			}
			else
			{
				mpMiddleUI.mpCharSelect.mpLevel.gameObject.SetActive(false);
			}
		}
		else
		{
			mpMiddleUI.mpCharSelect.mpLevel.gameObject.SetActive(false);
			mpMiddleUI.mpCharSelect.mpValueIcon.transform.localPosition = new Vector2(-60f, 0f);
			switch ((int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["PayType"])
			{
			case 1:
				mpMiddleUI.mpCharSelect.mpValueIcon.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
				mpMiddleUI.mpCharSelect.mpChar_Value.text = ((int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["Price"]).ToString("#,##0");
				if (CPlayerDataMgr.GetInst().mPlayerSaveData.mGem >= (int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["Price"])
				{
					mpMiddleUI.mpCharSelect.mpChar_BuyBtn.enabled = true;
				}
				else
				{
					mpMiddleUI.mpCharSelect.mpChar_BuyBtn.enabled = false;
				}
				break;
			case 2:
				if (CPlayerDataMgr.GetInst().mPlayerSaveData.mGold >= (int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["Price"])
				{
					mpMiddleUI.mpCharSelect.mpChar_BuyBtn.enabled = true;
				}
				else
				{
					mpMiddleUI.mpCharSelect.mpChar_BuyBtn.enabled = false;
				}
				mpMiddleUI.mpCharSelect.mpValueIcon.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
				mpMiddleUI.mpCharSelect.mpChar_Value.text = ((int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["Price"]).ToString("#,##0");
				break;
			case 3:
				mpMiddleUI.mpCharSelect.mpChar_BuyBtn.enabled = false;
				mpMiddleUI.mpCharSelect.mpValueIcon.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
				mpMiddleUI.mpCharSelect.mpValueIcon.transform.localPosition = new Vector2(0f, 0f);
				break;
			}
			// The currency icon is loaded by the file name stored in the image table entry that
			// the hero's PayTypeImg points to.
			mpMiddleUI.mpCharSelect.mpValueIcon.sprite = Resources.Load<Sprite>("UI/Icon/" + CTable_LoadMgr.GetInst().mpImgAssetDic[(int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["PayTypeImg"]]["FileName"]);
			mpMiddleUI.mpCharSelect.mpValue.SetActive(true);
			mpMiddleUI.mpCharSelect.mpSelect.SetActive(false);
			mpMiddleUI.mpCharSelect.mpValueIcon.SetNativeSize();
		}
		mpMiddleUI.mpCharSelect.mpChar_Name.text = CTable_LoadMgr.GetInst().mpStringDic[(int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["StringID"]][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
	}

	private void FixedUpdate()
	{
		if (instPans.Length == 0)
		{
			return;
		}
		float minDistance = float.MaxValue;
		for (int i = 0; i < instPans.Length; i++)
		{
			// The distance between each panel's snap offset and the current content offset picks
			// the nearest panel.
			float distance = Mathf.Abs(contentRect.anchoredPosition.x - pansPos[i].x);
			if (distance < minDistance)
			{
				minDistance = distance;
				selectedPanID = i;
			}
			// Closer panels grow. With panOffset 100 and scaleOffset 1, distance 200 gives 0.5,
			// clamped up to 0.7, for a target of 1.0. Distance 50 gives 2, clamped to 1, for a
			// target of 1.3. Distance 0 divides to infinity and clamps to scaleOffset.
			float scale = Mathf.Clamp(1f / (distance / panOffset) * scaleOffset, 0.7f, scaleOffset);
			// SmoothStep eases toward the target each step. With scaleSpeed 10 and a 0.02 s step,
			// t is 0.2 and the scale moves about 10% of the remaining gap.
			pansScale[i].x = Mathf.SmoothStep(instPans[i].transform.localScale.x, scale + 0.3f, scaleSpeed * Time.fixedDeltaTime);
			pansScale[i].y = Mathf.SmoothStep(instPans[i].transform.localScale.y, scale + 0.3f, scaleSpeed * Time.fixedDeltaTime);
			instPans[i].transform.localScale = pansScale[i];
		}
		if (mTempSelectNum != instPans[selectedPanID].mID)
		{
			mTempSelectNum = instPans[selectedPanID].mID;
			SetChar_info(instPans[selectedPanID].mID);
		}
		if (!isScrolling)
		{
			// Snapping waits while Scrolling(true) is in effect, so it does not work against a
			// drag.
			contentVector.x = Mathf.SmoothStep(contentRect.anchoredPosition.x, pansPos[selectedPanID].x, snapSpeed * Time.fixedDeltaTime);
			contentRect.anchoredPosition = contentVector;
		}
	}

	public void Scrolling(bool scroll)
	{
		isScrolling = scroll;
	}

	public void PansPosChk()
	{
		// The selection object shows only when there is at least one panel.
		if (pansPos.Length != 0)
		{
			mpMiddleUI.mpCharSelect.mpSelectObj.SetActive(true);
		}
		else
		{
			mpMiddleUI.mpCharSelect.mpSelectObj.SetActive(false);
		}
	}
}
