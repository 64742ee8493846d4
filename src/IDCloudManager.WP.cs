/*
 * Platform subclass that keeps all base IDCloudManager behaviour, adding only an empty
 * constructor.
 */
using UnityEngine;

public class IDCloudManagerWP : IDCloudManager
{
 public IDCloudManagerWP()
 {
 }
}
