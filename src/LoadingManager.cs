/*
 * Drives a loading panel with a heading, a label with an "n/d" counter, a fill gauge and a percent
 * text. Callers start it with SetupLoading, update progress with SetFraction and
 * SetMessageFractionFull, and hide it with EndLoading. Starting and ending play the "On" and "Off"
 * animator states on the container. While animating is true, Update re-anchors the container in
 * front of the target every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TMPro;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    [Header("Manager References")]
    public GameObject container; //container will be a prefab that gets loaded at start of game in front of player for a while

    public GameObject guage;
    public Text heading;
    public Text message;
    public Text percentTxt;

    public GameObject target;

    //Manager Prefabs
    [Header("Manager Prefabs")]
    public GameObject LoadingPrefab;

    [Header("Manager Values")]
    public float percent;
    public string messageTxt;
    public int fraction_n;
    public int fraction_d;

    void Start()
    {
        ResetLoading();
    }

    public bool animating = true;
    void Update()
    {
        if(animating)
        {
        SetupLocation();
          
        }
    }

    //Manager Events
    public void SetupLoading(string h, string l, int n, int d)
    {
        SetHeading(h);
        SetLabel(l);
        SetFraction(n, d);

        // Refreshes the message from the label just set; SetLabel only stores text and does not
        // change what is shown.
        SetMessageFractionFull();

        StartLoading();
    }

    private void ResetLoading()
    {
        SetHeading("-");
        SetLabel("---");
        SetFraction(0, 0);

        SetMessageFractionFull();
    }

    private void StartLoading()
    {
        //Play Animation
        container.GetComponent<Animator>().Play("On");
    }

      public void EndLoading()
      {
        container.GetComponent<Animator>().Play("Off");
      }

    /// <summary>
    /// True while the counts differ; after ResetLoading both are 0, so it reports not loading.
    /// </summary>
    public bool IsLoading()
    {
        if(fraction_n != fraction_d)
        {
            return true;
        } else
        {
        return false;
        }
    }

    public void SetHeading(string txt)
    {
        heading.text = txt;
    }

    public void SetMessageText(string txt)
    {
        message.text = txt;
    }

    public void SetLabel(string txt)
    {
        messageTxt = txt;

    }

    public void SetPercentageGuage(float p)
    {
        guage.GetComponent<Image>().fillAmount = p;
    }

    public void SetFraction(int n, int d)
    {
        fraction_n = n;
        fraction_d = d;

        // This local hides the percent field, so the field changes only through SetPercent.
        float percent;

        //Percent
        if (fraction_d == 0)
        {
            percent = 0;
        } else
        {
        // The cast comes before dividing, otherwise integer division gives 0 for any n below d;
        // for example, SetFraction(3, 10) shows 30.0%.
        percent = (float)n / d;
        }

        SetPercentageGuage(percent);

        percentTxt.text = ( percent  * 100 ).ToString("0.0") + "%";
    }

    public void SetMessageFractionFull()
    {
        SetFraction(fraction_n, fraction_d);

        // A zero denominator is read as no pending work and shows "done!" instead of a counter.
        if (fraction_d == 0)
        {
            SetMessageText("done!");
        } else
        {
        SetMessageText(messageTxt + " - " + fraction_n + "/" + fraction_d);
        }
    }

    public void SetPercent(float p)
    {
        percent = p;

        percentTxt.text = percent.ToString();
    }

    public void SetupLocation()
    {
        if (target == null)
        {
            return;
        }

        float distFromPlayer = 0.3f;

        // Parenting to the target keeps the panel attached between calls; position and rotation
        // are then reset to 0.3 units along the target's forward axis.
        container.transform.parent = target.transform;

        Vector3 position = target.transform.position + (distFromPlayer * target.transform.forward);

        container.transform.position = position;

        container.transform.rotation = target.transform.rotation;
    }

    public void SetupLoading_demo()
    {
        SetupLoading("heading-test", "label-test", 1, 1000);

        //Start Counting
        StartCoroutine(SetupLoading_enum());

        SetupLocation();
    }

    private IEnumerator SetupLoading_enum()
    {
        // Counts to 1000 with a 0.01 second pause each step, so the demo runs for at least ten
        // seconds before playing "Off".
        for (int i = 1; i <= fraction_d; i++)
        {
            fraction_n = i;
            SetFraction(i, 1000);

            SetMessageFractionFull();

            yield return new WaitForSeconds(0.01f);
        }

        EndLoading();
    }

    private void SetExample()
    {
        SetHeading("Genes2");
        SetLabel("CPG-Test2");
        SetFraction(3, 10);

        SetMessageFractionFull();

        StartCoroutine(TestAnimation());
    }

    private IEnumerator TestAnimation()
    {
        for (int i = 1; i <= fraction_d; i++)
        {
            fraction_n = i;
            SetFraction(i, 1000);

            SetMessageFractionFull();

            yield return new WaitForSeconds(0.01f);
        }

        EndLoading();
    }
}
