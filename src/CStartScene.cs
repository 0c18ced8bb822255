using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CStartScene : MonoBehaviour
{
	public CUnityAds mpUnityAds;

	private AsyncOperation async;

	private bool canOpen = true;

	/// <summary>
	/// The title image stays hidden until its texture loads; if loading yields null it is never
	/// shown.
	/// </summary>
	private void Awake()
	{
		Transform tf = base.gameObject.transform.Find("PFGameTitle");
		Image img = tf.GetComponent<Image>();

		if (img != null)
		{
			tf.gameObject.SetActive(false);
			AssetBundleExt.LoadAsset("images/main_icon_bi.png", delegate (Texture2D tex)
			{
				if (tex != null)
				{
					tf.gameObject.SetActive(true);
					Sprite val = Sprite.Create(tex, new Rect(0f, 0f, (float)tex.width, (float)tex.height), new Vector2(0.5f, 0.5f), 100f);
					img.sprite = val;
				}
			});
		}
		UnityProxy.SetGameObjectActive(base.gameObject, "ci", false);
		StartCoroutine("Load");
	}

	public void SetCanOpen()
	{
		canOpen = true;
	}

	/// <summary>
	/// Ads get a fixed three seconds to set up before the start screen hides, whether or not setup
	/// has finished.
	/// </summary>
	private IEnumerator Load()
	{
		mpUnityAds.Initialize();
		yield return new WaitForSeconds(3f);
		base.gameObject.SetActive(false);
	}
}
