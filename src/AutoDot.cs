/*
 * Builds a dot puzzle by picking a random answer picture, then filling two 20 by 20 grids with 400
 * dots each, all using the shape chosen by setShape. Each dot in the first grid gets its own
 * random colour. Every dot in the second grid shares one colour with channels from 100 to 253, and
 * that grid's own Image shows the answer. generateEye runs at Start and can be called again to
 * rebuild both grids.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoDot : MonoBehaviour
{
    public GridLayoutGroup mygrid;
    public RectTransform myrect;
    public GridLayoutGroup mygridMiror;
    public RectTransform myrectMiror;
    public GameObject multi;
    public GameObject multiMiror;
    private int Shape = 0;
    private int dotx = 20;
    private string[] shapes = new string[] { "1", "2", "3" };
    /// <summary>
    /// Index of the answer sprite in the loaded image/ABC list: 27 to 33 after generateEye, and -1
    /// before it runs.
    /// </summary>
    public int jawaban = -1;
    // Use this for initialization
    void Start()
    {
        generateEye();
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Must be 0, 1 or 2, because it indexes the three-entry shapes array when the dots are made.
    /// </summary>
    public void setShape(int shape)
    {
        Shape = shape;
    }
    public void generateEye()
    {
        Object[] listIcon = Resources.LoadAll("image/ABC");
        jawaban = Random.Range(27, 34);
        multiMiror.GetComponent<Image>().sprite = (Sprite)listIcon[jawaban];
        foreach (Transform child in multi.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in multiMiror.transform)
        {
            Destroy(child.gameObject);
        }
        // Square cells of width/20 let 20 columns fill the grid; for example, a width of 600 gives
        // 30 by 30 cells.
        mygrid.cellSize = new Vector2(myrect.rect.width / dotx, myrect.rect.width / dotx);
        mygridMiror.cellSize = new Vector2(myrectMiror.rect.width / dotx, myrectMiror.rect.width / dotx);
        Vector3 rand = new Vector3(Random.Range(100, 245), Random.Range(100, 245), Random.Range(100, 245));
        Vector3 randMiror = new Vector3(rand.x + Random.Range(0, 10), rand.y + Random.Range(0, 10), rand.z + Random.Range(0, 10));
        for (int i = 0; i < dotx * dotx; i++)
        {
            GameObject game = Instantiate(Resources.Load("Button/dot"), transform.position, transform.rotation) as GameObject;
            game.transform.SetParent(multi.transform, false);
            game.GetComponent<Image>().color = new Color32((byte)Random.Range(0, 255), (byte)Random.Range(0, 255), (byte)Random.Range(0, 255), 100);
            game.GetComponent<Image>().sprite = Resources.Load<Sprite>("image/" + shapes[Shape]);
        }
        for (int i = 0; i < dotx * dotx; i++)
        {
            GameObject game = Instantiate(Resources.Load("Button/dot"), transform.position, transform.rotation) as GameObject;
            game.transform.SetParent(multiMiror.transform, false);
            game.GetComponent<Image>().color = new Color32((byte)randMiror.x, (byte)randMiror.y, (byte)randMiror.z, 100);
            game.GetComponent<Image>().sprite = Resources.Load<Sprite>("image/" + shapes[Shape]);
        }
    }
}
