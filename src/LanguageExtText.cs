/*
 * Replaces a Text component's text with LanguageHelper's translation. Awake computes the
 * translation and hides the component, and Start writes the translation and shows it, so the
 * untranslated text is never drawn. Update translates again only while _isLoadFont is true and the
 * text differs from the last translation.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageExtText : MonoBehaviour
{
    private Text _text;
    private string _str;
    private bool _isLoadFont = false;

	// Use this for initialization
    void Awake()
    {
        _text = this.GetComponent<Text>();
        if (_text != null)
        {
            _str = LanguageHelper.GetLanguage(_text.text);
            _text.enabled = false;
        }
    }

	// Use this for initialization
	void Start () {
        if (_text != null)
        {
            UnityEngine.Debug.Log("LanguageExt = " + gameObject.name + " = " + _str);

            _text.text = _str;
            _text.enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_text == null) return;
        // Comparing with the last translation means text set by other code is translated once and
        // then left alone.
        if (_isLoadFont && !_text.text.Equals(_str))
        {
            replace();
        }
    }

    void replace()
    {
        UnityEngine.Debug.Log("call replace = " + _text.text);
        _str = LanguageHelper.GetLanguage(_text.text);
        _text.text = _str;
    }
}
