// Where a tutorial hint stands by its target: 0 to 7 clockwise from the bottom (the index of the
// 8-entry tables of twUIToutorialsShowComp_MRun); the name is the hint's sprite. iNULL: none.
public enum ToutorialObjectDirection
{
	iNULL = -1,
	bd_xinshouyindao003_normal_B = 0,
	bd_xinshouyindao003_normal_LB = 1,
	bd_xinshouyindao003_normal_L = 2,
	bd_xinshouyindao003_normal_LT = 3,
	bd_xinshouyindao003_normal_T = 4,
	bd_xinshouyindao003_normal_RT = 5,
	bd_xinshouyindao003_normal_R = 6,
	bd_xinshouyindao003_normal_RB = 7
}
