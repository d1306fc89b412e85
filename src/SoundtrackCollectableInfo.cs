/*
 * Uses the base entry display and has no open action of its own.
 */
using UnityEngine;

public class SoundtrackCollectableInfo : CollectableInfo
{
}
