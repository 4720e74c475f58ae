/*
 * Lists checked input resources with availability, and resources to produce.
 */
using UnityEngine;

public class NoResourcesParams : NotificationParams
{
    public AvailableResource[] Resources;
    public ResourceType[] ResourcesToProduce;
}
