// Stand-in for Facebook.MiniJSON: the scripts only name the namespace in a using directive.
namespace Facebook.MiniJSON
{
}
