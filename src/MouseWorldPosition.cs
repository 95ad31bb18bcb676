/*
 * Holds a static instance slot, a static _current property, display and renderer references,
 * indicator parameters, a confirm flag, a distance, and ray, hit, position and normal fields;
 * Awake and Update do nothing.
 */
using UnityEngine;

public class MouseWorldPosition : MonoBehaviour
{
    public static MouseWorldPosition _instance;

    [Header("Indicator Mouse World Positioner")]

    [SerializeField]
    public Transform _displayObj;
    [SerializeField]
    public Renderer _objRend;

    public SkillIndicator_Parameters _IP;

    public bool _isConfirm;
    public float _distanceFromPlayer;

    public RaycastHit hitData;
    public Ray ray;
    public Vector3 worldPosition;
    public Vector3 _normal;

    public static MouseWorldPosition _current
    {
        get;
        set;
    }

    public void Awake()
    {

    }

    public void Update()
    {

    }
}
