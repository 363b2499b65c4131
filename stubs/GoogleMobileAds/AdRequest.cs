// Stand-in for Google Mobile Ads' AdRequest and its Builder: keeps the keywords and the
// child-directed tag it was given.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private readonly List<string> keywords;

        private AdRequest(Builder builder)
        {
            keywords = new List<string>(builder.keywords);
            TagForChildDirectedTreatment = builder.childDirected;
        }

        public IList<string> Keywords
        {
            get { return keywords.AsReadOnly(); }
        }

        public bool? TagForChildDirectedTreatment { get; private set; }

        public class Builder
        {
            internal readonly List<string> keywords = new List<string>();
            internal bool? childDirected;

            public Builder AddKeyword(string keyword)
            {
                if (!keywords.Contains(keyword))
                {
                    keywords.Add(keyword);
                }
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                childDirected = tagForChildDirectedTreatment;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }
}
