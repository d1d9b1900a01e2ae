/*
 * Callback signature that receives the list of changed keys, raised through ICloudService.
 */
using System.Collections.Generic;

public delegate void KeyChangedDelegate(List<string> keys);
