using UnityEngine;

public class katID : MonoBehaviour
{
    public int IDKategori;
    public GameObject Delete;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
