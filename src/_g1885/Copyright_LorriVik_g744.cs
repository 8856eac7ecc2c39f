namespace _g1885.Copyright_LorriVik_g744
{
}
