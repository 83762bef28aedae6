// Stand-in for the OLB Center's holder of its hosted controls (the product's OLB Center screens are not here): the
// center view the bridge hosts and the workflow view its WPF workflow opens.
namespace OLB_Center
{
    public static class OLBFTUUserCtrls
    {
        public static OLBCenterMain olbcentermain;

        public static OLBWorkflowView olbworkflowview;
    }
}
