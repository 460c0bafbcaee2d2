/*
 * Carries one public string field, curId, starting empty; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllId : MonoBehaviour
{
    public string curId = string.Empty;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
