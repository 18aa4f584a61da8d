/*
 * Entry scene that loads the Title scene on its first update.
 */
using UnityEngine;
public class GameStart : Garrimex.BaseScene
{
    public InputText input_text_;

    void Start()
    {
    }

    public override void UpdateMain()
    {
        GameManager.LoadScene("Title");
    }
}
