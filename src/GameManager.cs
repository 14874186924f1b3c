/*
 * Hands out layer numbers through a single shared instance, so that each caller gets the next
 * number in sequence.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so Instance only returns an object once a GameManager has woken; before that,
    /// the getter logs an error and returns null.
    /// </summary>
    private static GameManager _instance;

    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.LogError("Game Manager is null!");
            }

            return _instance;
        }
    }
    public int totalLayers;

    void Awake()
    {
        _instance = this;
    }


    /// <summary>
    /// Increments first and then assigns, so with totalLayers at 0 the calls return 1, 2, 3 and so
    /// on.
    /// </summary>
    public void IncrementIndex(ref int index)
    {
        totalLayers++;
        index = totalLayers;
    }

}
