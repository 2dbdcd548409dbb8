/*
 * An empty window type; all behaviour comes from BaseWindowWrapper<LoadingWindow>.
 */
using UnityEngine;

public class LoadingWindow : BaseWindowWrapper<LoadingWindow>
{
}
