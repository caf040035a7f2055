// Stand-in for the HOTween library's namespaces: EnemyWithGun imports them and calls nothing in them.
namespace Holoville.HOTween { }
namespace Holoville.HOTween.Core { }
