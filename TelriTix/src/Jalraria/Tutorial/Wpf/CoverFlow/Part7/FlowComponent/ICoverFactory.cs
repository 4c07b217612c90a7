/*
 * Interfaces for a cover-flow component: a factory creates covers from a host, a path and
 * positions, covers animate to an index, test a mesh and are destroyed, and a thumbnail manager
 * supplies images.
 */
using System.Windows.Media.Media3D;
using System.Windows.Media;

namespace Jalraria.Tutorial.Wpf.CoverFlow.Part7.FlowComponent
{
    public interface ICover
    {
        void Animate(int index, bool animate);
        bool Matches(MeshGeometry3D mesh);
        void Destroy();
    }

    public interface ICoverFactory
    {
        ICover NewCover(string host, string path, int coverPos, int currentPos);
    }

    public interface IThumbnailManager
    {
        ImageSource GetThumbnail(string host, string path);
    }
}
