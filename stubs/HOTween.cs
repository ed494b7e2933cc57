// Stand-in for the HOTween library: CinematicManager names these namespaces and calls nothing in them.
namespace Holoville.HOTween { }
namespace Holoville.HOTween.Core { }
namespace Holoville.HOTween.Core.Easing { }
