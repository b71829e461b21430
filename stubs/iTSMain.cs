// Stand-in for the traffic asset: mainMenu.cs has `using iTSMain;` and calls nothing in it.
namespace iTSMain
{
}
