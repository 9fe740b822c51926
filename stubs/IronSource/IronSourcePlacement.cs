// Stands in for the IronSource SDK's IronSourcePlacement: the placement a rewarded video paid out for (never sent here).
public class IronSourcePlacement
{
}
