// 037's files name the report's float comparisons FC (Rendering.FC: twips, within 0.01) and import both
// BELVIVAN.Report.Rendering and BELVIVAN.Document, whose internal FC (the document engine's, within 0.001) is in sight
// since 075 grants this assembly its internals; an alias takes precedence over imported namespaces, so FC is the
// report's in every file (inside BELVIVAN.Report.Rendering it is that class anyway).
global using FC = BELVIVAN.Report.Rendering.FC;
