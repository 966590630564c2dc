// Stand-in for the SimpleJSON and DOTween plugins: the manager imports their namespaces and uses nothing in them.
namespace SimpleJSON { }
namespace DG.Tweening { }
