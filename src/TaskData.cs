/*
 * Task progress counts keyed by a string.
 */
using System.Collections.Generic;

public class TaskData
{
    public Dictionary<string, int> progress = new Dictionary<string, int>();
}
