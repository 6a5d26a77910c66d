using System.Collections.Generic;

namespace DrareTro.WorldEditor
{
    // Anything that holds a list of objects: the document itself or a group
    public interface IWEContainer
    {
        List<WEObject> Objects { get; set; }
    }
}
