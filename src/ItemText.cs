/*
 * Shows a defense number with a hat's or shield's icon for one second. A new Show cancels the
 * pending Hide, so repeated shows stay visible until a full second after the last one.
 */
using UnityEngine;

public class ItemText : MonoBehaviour {
  [SerializeField]
  private GameObject objContent;
  [SerializeField]
  private TextMesh txtDefense;
  [SerializeField]
  private SpriteRenderer sprIcon;

  public void Show(int _defense, HatData _hat) {
    Show(_defense, _hat.sprIcon);
  }

  public void Show(int _defense, ShieldData _shield) {
    Show(_defense, _shield.sprIcon);
  }

  private void Show(int _defense, Sprite _icon) {
    CancelInvoke("Hide");

    txtDefense.text = _defense.ToString();
    sprIcon.sprite = _icon;
    objContent.SetActive(true);

    Invoke("Hide", 1f);
  }

  public void Hide() {
    objContent.SetActive(false);
  }
}
