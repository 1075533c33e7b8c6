/*
 * Abstract MonoBehaviour, so only concrete subclasses implementing all three methods attach to
 * GameObjects.
 */
using UnityEngine;

public abstract class Menu : MonoBehaviour {
    public abstract void SetLocalisationEN();

    public abstract void Open();

    public abstract void Close();
}
