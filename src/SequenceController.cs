/*
 * Subclasses build their data in Awake and receive BottomTabController.OnSectionSet through
 * SetSection only while enabled. InvokeOnSectionChanged broadcasts a new index.
 */
using System;
using UnityEngine;

public abstract class SequenceController : MonoBehaviour
{
    public static event Action<int> OnSectionChanged;
    protected abstract void SetSection(int sectionIndex);
    protected abstract void InitSectionData();
    protected abstract void EnableNewSection();
    protected abstract void DisableCurrentSection();

    protected virtual void Awake()
    {
        InitSectionData();
    }

    protected virtual void OnEnable()
    {
        BottomTabController.OnSectionSet += SetSection;
    }

    protected virtual void OnDisable()
    {
        // Unsubscribing stops a disabled controller from handling section changes.
        BottomTabController.OnSectionSet -= SetSection;
    }

    protected static void InvokeOnSectionChanged(int sectionIndex)
    {
        OnSectionChanged?.Invoke(sectionIndex);
    }
}
