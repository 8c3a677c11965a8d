namespace C1.Win.TouchToolKit
{
}
