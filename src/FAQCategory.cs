/*
 * Fills one FAQ category view: it sets the title and clones qaPairDummy once per question–answer
 * pair, registering each clone with mcsf for vertical stacking.
 */
using UnityEngine;
using UnityEngine.UI;


public class FAQCategory : MonoBehaviour {

    public Text textCategory;

    public GameObject qaPairDummy;

    public MyContentSizeFitter mcsf;



   public void Setup(QACategory qaCategory)
    {
        textCategory.text = qaCategory.category;
        for (int i = 0; i < qaCategory.pairs.Length; i++)
        {
            GameObject go =  Instantiate(qaPairDummy,transform);

            // In the template, child 1 holds the question Text and child 2 holds the answer Text.
            go.transform.GetChild(1).GetComponent<Text>().text = qaCategory.pairs[i].q;
            go.transform.GetChild(2).GetComponent<Text>().text = qaCategory.pairs[i].a;
            mcsf.children.Add(go.GetComponent<RectTransform>());
        }
        // The template is hidden after cloning, so it never shows alongside the clones.
        qaPairDummy.SetActive(false);
    }
}
