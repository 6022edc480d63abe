// Stand-in for the host program's object model: the two host views that add-ins are loaded through.
namespace Agilent.Vee.ObjectModel
{
    public interface IVeeExtensibility { }

    public interface IExtensibleVeeObject { }
}
