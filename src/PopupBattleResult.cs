/*
 * Shows the result of a two-player round: each side's label and score come from Game2's points,
 * and the nova transform is rotated toward the leader. Two pools of star objects grow on demand.
 * AddStar and Reset work on those pools, and Back and Retry close the popup behind a veil
 * transition and clean up the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupBattleResult : PopUp
{
    public LocalizedText p1_label1;
    public Text p1_label2;
    public LocalizedText p2_label1;
    public Text p2_label2;

    public Transform nova;
    public GameObject starStub1;
    public GameObject starStub2;
    public List<GameObject> stars1, stars2;

    /// <summary>
    /// Reuses the first inactive star in that side's pool. Only when every star is active and fewer
    /// than 30 exist does it clone that side's stub, giving the clone the stub's parent and scale.
    /// </summary>
    public void AddStar(bool _p2)
    {
        if (stars1 == null)
        {
            stars1 = new List<GameObject>(30);
            stars2 = new List<GameObject>(30);
        }
        bool found = false;

        int numActive = 0;

        List<GameObject> list = _p2 ? stars2 : stars1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].activeSelf)
            {
                numActive++;
            }
            else
            {
                found = true;
                list[i].SetActive(true);
                break;
            }
        }

        // numActive equals list.Count here, because the loop only breaks on an inactive star.
        if (!found && numActive < 30)
        {
            GameObject go = Instantiate(_p2 ? starStub2 : starStub1);
            list.Add(go);
            go.transform.parent = (_p2 ? starStub2 : starStub1).transform.parent;
            go.transform.localScale = (_p2 ? starStub2 : starStub1).transform.localScale;
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Needs the pools to exist, which Show or AddStar ensure.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < stars1.Count; i++)
        {
            stars1[i].SetActive(false);
        }
        for (int i = 0; i < stars2.Count; i++)
        {
            stars2[i].SetActive(false);
        }
    }

    public override void Show()
    {
        if (stars1 == null)
        {
            stars1 = new List<GameObject>(30);
            stars2 = new List<GameObject>(30);
        }

        base.Show();

        string yours = Localization.GetText("interface", 31);
        string rivals = Localization.GetText("interface", 32);

        // A tie is not a p1 win, so at equal points p1 gets the rivals text and p2 gets the yours
        // text.
        p1_label1.Set(Game2.instance.p1_points > Game2.instance.p2_points ? yours : rivals);
        p2_label1.Set(Game2.instance.p1_points > Game2.instance.p2_points ? rivals : yours);

        p1_label2.text = Game2.instance.p1_points.ToString();
        p2_label2.text = Game2.instance.p2_points.ToString();

        // 0 degrees when p1 leads, 180 otherwise, including ties.
        nova.localRotation = Quaternion.Euler(0, 0, Game2.instance.p1_points > Game2.instance.p2_points ? 0 : 180);

        if (!Purchases.hasPremium)
        {
            return;
        }
    }

    static public bool onBattle = false;

    /// <summary>
    /// Empty, so a tap on the veil does nothing here.
    /// </summary>
    public override void ClickedVeil()
    {

    }

    public void Back()
    {
        MelvovexAudio.WEvent("click_negative");
        onBattle = false;
        // All teardown waits for the veil callback; Reset runs last, so pooled stars start hidden
        // for the next result.
        Interface.instance.StartUberveil(0.5f, 0.5f, ifcIngame.instance.pallete1[0], delegate ()
        {
            Hide(true);
            Game2.instance.Clean();
            Interface.instance.UpdateVisible();
            Reset();
        });
    }

    public void Retry()
    {
        MelvovexAudio.WEvent("click_positive");
        Interface.instance.StartUberveil(0.5f, 0.5f, ifcIngame.instance.pallete1[0], delegate ()
        {
            Hide(true);
            Game2.instance.Clean();
            MelvovexAudio.WEvent("enter_game");
            Game2.instance.SetupMultiplayerTutorial();
            Interface.instance.UpdateVisible();
        }
         );
    }
}
