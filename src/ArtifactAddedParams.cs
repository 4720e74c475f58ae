/*
 * Carries the ArtifactData attached to an artifact-added notification.
 */
using UnityEngine;

public class ArtifactAddedParams : NotificationParams
{
    public ArtifactData ArtifactData;
}
