namespace TalreZa { public static class Helpers { } }
