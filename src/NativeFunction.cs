using UnityEngine;
#pragma warning disable 0429

public class NativeFunction
{
}
