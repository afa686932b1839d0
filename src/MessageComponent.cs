/*
 * Text lines to show, with BaseData events to announce them.
 */
using System.Collections.Generic;

public class MessageComponent : BaseData
{
    public List<string> showText = new List<string>();
}
