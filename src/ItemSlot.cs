/*
 * Writes an item's count and name into a list slot's child texts and hides its check mark and name
 * label; SetNameText and SetSize return the slot so calls can be chained.
 */
using LogicSer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>One item in a list. Slots are reused, so Show resets them.</summary>
public class ItemSlot : MonoBehaviour
{
    public ItemSlot Show(Item item)
    {
        // The slot needs Text children named count and name; if one is missing, Find gives null
        // and this line throws.
        Utils.Find<Text>(this, "count").text = item.Count.ToString();
        Utils.Find<Text>(this, "name").text = item.Name;
        SetCheck(false);
        return SetNameText(false);
    }

    public ItemSlot SetNameText(bool show)
    {
        transform.Find("name").gameObject.SetActive(show);
        return this;
    }

    public ItemSlot SetSize(float width, float height)
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return this;
    }

    public void SetCheck(bool check)
    {
        transform.Find("check").gameObject.SetActive(check);
    }
}
