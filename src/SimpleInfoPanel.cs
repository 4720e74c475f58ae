/*
 * Shows an array of text labels and, when useMaxWidth is set, turns a LayoutElement on only while
 * the changed label is at least maxWidth wide. setText shows and fills one label, then starts a
 * coroutine that waits several frames, forces layout rebuilds and measures the label. A newer text
 * stops any running coroutine before starting its own. lastText holds the last measured text, and
 * hiding or clearing the panel resets it so the next text is measured again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class SimpleInfoPanel : BaseObject
{
	public bool useMaxWidth;
	public float maxWidth;
	public LayoutElement layoutElement;
	
	string lastText;
	
	int lastIndex;

	public TextMeshProUGUI[] texts;

	public virtual void TogglePanel(bool show)	{
		
		SetActive(show);
		if(!show){
			lastText = string.Empty;
		}
		
	}

	public void deactivateAll()
	{

		foreach(TextMeshProUGUI tex in texts)	{
			tex.gameObject.SetActive(false);
		}
		lastText = string.Empty;

	}

	public void setText(int index, string text) {
		lastIndex = index;
		texts[index].gameObject.SetActive(true);
		texts[index].text = text + " ";
		RefreshMaxWidth(index, text);
	}
	
	void RefreshMaxWidth(int index, string text)	{
		if(useMaxWidth && texts != null && index < texts.Length)	{
			// Text equal to the last measured one skips the remeasure.
			if(text != lastText) {
				if(_C != null)	{
					StopCoroutine(_C);
				}
				
				_C = StartCoroutine(RefreshMaxWidthUpdate(index, text));
			}
		}
	}
	
	void Update()	{
	}
	
	
	Coroutine _C;
	IEnumerator RefreshMaxWidthUpdate(int index, string text)	{
		layoutElement.enabled = true;
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		LayoutRebuilder.ForceRebuildLayoutImmediate(texts[index].rectTransform);
		yield return new WaitForEndOfFrame();
		// Widths are compared as truncated ints, so 299.8 against 300 gives 299 < 300 and the
		// element stays off.
		layoutElement.enabled = (int)texts[index].rectTransform.sizeDelta.x >= (int)maxWidth;
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		LayoutRebuilder.ForceRebuildLayoutImmediate(texts[index].rectTransform);
		
		yield return new WaitForEndOfFrame();
		LayoutRebuilder.ForceRebuildLayoutImmediate(texts[index].transform.parent.GetComponent<RectTransform>());
		
		lastText = text;
	}
	
	public void setScreenPosition(Vector2 pos)	{
		transformCached.position = pos;
	}
}
