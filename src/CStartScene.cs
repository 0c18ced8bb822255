/*
 * Start screen that shows the title image once it loads from an asset bundle, initializes ads, and
 * hides itself after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CStartScene : MonoBehaviour
{
	public CUnityAds mpUnityAds;

	private AsyncOperation async;

	private bool canOpen = true;

	private void Awake()
	{
		Transform tf = transform.Find("PFGameTitle");
		Image img = tf.GetComponent<Image>();

		if (img != null)
		{
			// The title stays hidden until the texture arrives, and stays hidden if the load
			// returns null; the sprite is centred at 100 pixels per unit.
			tf.gameObject.SetActive(false);
			AssetBundleExt.LoadAsset("images/main_icon_bi.png", delegate (Texture2D tex)
			{
				if (tex != null)
				{
					tf.gameObject.SetActive(true);
					img.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100f);
				}
			});
		}
		UnityProxy.SetGameObjectActive(gameObject, "ci", false);
		StartCoroutine("Load");
	}

	public void SetCanOpen()
	{
		canOpen = true;
	}

	private IEnumerator Load()
	{
		mpUnityAds.Initialize();
		yield return new WaitForSeconds(3f);
		gameObject.SetActive(false);
	}
}
