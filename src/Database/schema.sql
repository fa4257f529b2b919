-- The tables of the PMS module. Plain CREATE TABLE statements that SQL Server and the stand-in in stubs/ both run:
-- every column NOT NULL with a default, one primary key each, dates as yyyyMMdd strings.

-- Data dictionary, messages and sign-in
CREATE TABLE sdatatablefield (
    TableName NVARCHAR(50) NOT NULL DEFAULT '', FieldName NVARCHAR(50) NOT NULL DEFAULT '', DataType NVARCHAR(20) NOT NULL DEFAULT '',
    DataRef NVARCHAR(50) NOT NULL DEFAULT '', FixedValue NVARCHAR(255) NOT NULL DEFAULT '', Length INT NOT NULL DEFAULT 0,
    Prec INT NOT NULL DEFAULT 0, Scale INT NOT NULL DEFAULT 0, TableRef NVARCHAR(50) NOT NULL DEFAULT '',
    SearchFunction NVARCHAR(255) NOT NULL DEFAULT '', SearchType NVARCHAR(20) NOT NULL DEFAULT '', IsPrimaryKey NVARCHAR(1) NOT NULL DEFAULT '0',
    IsIdentity NVARCHAR(1) NOT NULL DEFAULT '0', AllowNull NVARCHAR(1) NOT NULL DEFAULT '0', SelectFunction NVARCHAR(255) NOT NULL DEFAULT '',
    FormatRef NVARCHAR(50) NOT NULL DEFAULT '', DefaultValue NVARCHAR(255) NOT NULL DEFAULT '', ReadOnly NVARCHAR(1) NOT NULL DEFAULT '0',
    ColumnNo INT NOT NULL DEFAULT 0, Sequence INT NOT NULL DEFAULT 0, GridView NVARCHAR(1) NOT NULL DEFAULT '0',
    ValueField NVARCHAR(50) NOT NULL DEFAULT '', DisplayValue NVARCHAR(50) NOT NULL DEFAULT '', LookupGrid NVARCHAR(255) NOT NULL DEFAULT '',
    LookupFilter NVARCHAR(255) NOT NULL DEFAULT '', ParamCombo NVARCHAR(255) NOT NULL DEFAULT '', TriggerCombo NVARCHAR(255) NOT NULL DEFAULT '',
    LookupFunction NVARCHAR(255) NOT NULL DEFAULT '',
    PRIMARY KEY (TableName, FieldName));
CREATE TABLE sdatafieldreftxt (
    FieldName NVARCHAR(50) NOT NULL DEFAULT '', LangId NVARCHAR(10) NOT NULL DEFAULT '', ShortDescription NVARCHAR(255) NOT NULL DEFAULT '',
    HeaderTitle NVARCHAR(255) NOT NULL DEFAULT '', ScreenCaption NVARCHAR(255) NOT NULL DEFAULT '',
    PRIMARY KEY (FieldName, LangId));
CREATE TABLE smessage (
    MessageID NVARCHAR(50) NOT NULL DEFAULT '', LangId NVARCHAR(10) NOT NULL DEFAULT '', MessageText NVARCHAR(255) NOT NULL DEFAULT '',
    PRIMARY KEY (MessageID, LangId));
CREATE TABLE susertoken (
    Token NVARCHAR(100) NOT NULL DEFAULT '', UserName NVARCHAR(50) NOT NULL DEFAULT '', LangId NVARCHAR(10) NOT NULL DEFAULT '',
    PRIMARY KEY (Token));

-- Read only: parameters, employees, organisation
CREATE TABLE PCMEPGENPARAM (
    Parameter NVARCHAR(50) NOT NULL DEFAULT '', Sequence INT NOT NULL DEFAULT 0, StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', Value1 NVARCHAR(255) NOT NULL DEFAULT '', Value2 NVARCHAR(255) NOT NULL DEFAULT '',
    PRIMARY KEY (Parameter, Sequence, StartDate));
CREATE TABLE PHRPA0001 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '', EndDate NVARCHAR(8) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, StartDate));
CREATE TABLE PHRPA0002 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '', EndDate NVARCHAR(8) NOT NULL DEFAULT '',
    Position NVARCHAR(20) NOT NULL DEFAULT '', Job NVARCHAR(20) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, StartDate));
CREATE TABLE PHROM0001 (
    ObjectClass NVARCHAR(4) NOT NULL DEFAULT '', ObjectID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', ObjectDescription NVARCHAR(255) NOT NULL DEFAULT '',
    PRIMARY KEY (ObjectClass, ObjectID, StartDate));
CREATE TABLE PHROM0002 (
    ObjectClass NVARCHAR(4) NOT NULL DEFAULT '', ObjectID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', RelationshipDirectory NVARCHAR(1) NOT NULL DEFAULT '', RelationshipType NVARCHAR(3) NOT NULL DEFAULT '',
    RelationshipClass NVARCHAR(4) NOT NULL DEFAULT '', RelationshipObject NVARCHAR(20) NOT NULL DEFAULT '',
    PRIMARY KEY (ObjectClass, ObjectID, StartDate, RelationshipDirectory, RelationshipType, RelationshipClass, RelationshipObject));
CREATE TABLE PHROM0006 (
    ObjectClass NVARCHAR(4) NOT NULL DEFAULT '', ObjectID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', FormType NVARCHAR(20) NOT NULL DEFAULT '',
    PRIMARY KEY (ObjectClass, ObjectID, StartDate));
CREATE TABLE PHROM0007 (
    ObjectClass NVARCHAR(4) NOT NULL DEFAULT '', ObjectID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', RelationshipClass NVARCHAR(4) NOT NULL DEFAULT '', KPI NVARCHAR(20) NOT NULL DEFAULT '',
    Weight DECIMAL(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (ObjectClass, ObjectID, StartDate, KPI));
CREATE TABLE PHROM0008 (
    ObjectClass NVARCHAR(4) NOT NULL DEFAULT '', ObjectID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', Qualification NVARCHAR(20) NOT NULL DEFAULT '', Weight DECIMAL(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (ObjectClass, ObjectID, StartDate, Qualification));
CREATE TABLE PHROM0018 (
    ObjectClass NVARCHAR(4) NOT NULL DEFAULT '', ObjectID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', AppraisalID NVARCHAR(20) NOT NULL DEFAULT '',
    PRIMARY KEY (ObjectClass, ObjectID, StartDate));
CREATE TABLE PHROM0027 (
    ObjectClass NVARCHAR(4) NOT NULL DEFAULT '', ObjectID NVARCHAR(20) NOT NULL DEFAULT '', Sequence INT NOT NULL DEFAULT 0,
    KeyBehavior NVARCHAR(255) NOT NULL DEFAULT '',
    PRIMARY KEY (ObjectClass, ObjectID, Sequence));
CREATE TABLE PCMEPOMRECAP (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', DirectSupervisor1 NVARCHAR(20) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID));
CREATE TABLE PHRPMFORMPARAM (
    FormType NVARCHAR(20) NOT NULL DEFAULT '', AppraisalType NVARCHAR(4) NOT NULL DEFAULT '', TableRef NVARCHAR(50) NOT NULL DEFAULT '',
    FieldName NVARCHAR(50) NOT NULL DEFAULT '', PMFieldType NVARCHAR(1) NOT NULL DEFAULT '',
    PRIMARY KEY (FormType, AppraisalType, TableRef, FieldName));
CREATE TABLE PHRPMIDXSCOR (
    Type NVARCHAR(20) NOT NULL DEFAULT '', MinScore DECIMAL(18,4) NOT NULL DEFAULT 0, MaxScore DECIMAL(18,4) NOT NULL DEFAULT 0,
    IndexScore NVARCHAR(10) NOT NULL DEFAULT '',
    PRIMARY KEY (Type, IndexScore));

-- Written: appraisal header, appraisers, KPIs, qualifications
CREATE TABLE PHRPA0047 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', AppraisalType NVARCHAR(4) NOT NULL DEFAULT '', Sequence INT NOT NULL DEFAULT 0,
    StartDate NVARCHAR(8) NOT NULL DEFAULT '', EndDate NVARCHAR(8) NOT NULL DEFAULT '', AppraisalDate NVARCHAR(8) NOT NULL DEFAULT '',
    KPITotalWeight DECIMAL(18,4) NOT NULL DEFAULT 0, KPITotalScore DECIMAL(18,4) NOT NULL DEFAULT 0, KPIFinalScore DECIMAL(18,4) NOT NULL DEFAULT 0,
    QualTotalWeight DECIMAL(18,4) NOT NULL DEFAULT 0, QualTotalScore DECIMAL(18,4) NOT NULL DEFAULT 0, QualFinalScore DECIMAL(18,4) NOT NULL DEFAULT 0,
    CalculatedKPI DECIMAL(18,4) NOT NULL DEFAULT 0, CalculatedCompetency DECIMAL(18,4) NOT NULL DEFAULT 0, CalculatedScore DECIMAL(18,4) NOT NULL DEFAULT 0,
    CalculatedIndex NVARCHAR(10) NOT NULL DEFAULT '', AdjustedKPI DECIMAL(18,4) NOT NULL DEFAULT 0, AdjustedCompetency DECIMAL(18,4) NOT NULL DEFAULT 0,
    AdjustedScore DECIMAL(18,4) NOT NULL DEFAULT 0, AdjustedIndex NVARCHAR(10) NOT NULL DEFAULT '',
    CreateBy NVARCHAR(50) NOT NULL DEFAULT '', CreateDate NVARCHAR(14) NOT NULL DEFAULT '', ChangeBy NVARCHAR(50) NOT NULL DEFAULT '', ChangeDate NVARCHAR(14) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, AppraisalType, Sequence));
CREATE TABLE PHRPA0048 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', AppraisalType NVARCHAR(4) NOT NULL DEFAULT '', HeaderSequence INT NOT NULL DEFAULT 0,
    Sequence INT NOT NULL DEFAULT 0, AppraiserNo NVARCHAR(10) NOT NULL DEFAULT '', AppraiserType NVARCHAR(10) NOT NULL DEFAULT '',
    AppraisalD NVARCHAR(20) NOT NULL DEFAULT '', KPIWeight DECIMAL(18,4) NOT NULL DEFAULT 0, QualificationWeight DECIMAL(18,4) NOT NULL DEFAULT 0,
    CreateBy NVARCHAR(50) NOT NULL DEFAULT '', CreateDate NVARCHAR(14) NOT NULL DEFAULT '', ChangeBy NVARCHAR(50) NOT NULL DEFAULT '', ChangeDate NVARCHAR(14) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, AppraisalType, HeaderSequence, Sequence));
CREATE TABLE PHRPA0049 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', AppraisalType NVARCHAR(4) NOT NULL DEFAULT '', HeaderSequence INT NOT NULL DEFAULT 0,
    Sequence INT NOT NULL DEFAULT 0, SequenceSubKPI INT NOT NULL DEFAULT 0, KPI NVARCHAR(20) NOT NULL DEFAULT '',
    IsSubKPI NVARCHAR(1) NOT NULL DEFAULT '0', SubKPIDescription NVARCHAR(255) NOT NULL DEFAULT '', ObjectDescription NVARCHAR(255) NOT NULL DEFAULT '',
    Weight DECIMAL(18,4) NOT NULL DEFAULT 0, Target DECIMAL(18,4) NOT NULL DEFAULT 0, ScoreC DECIMAL(18,4) NOT NULL DEFAULT 0,
    App1Value DECIMAL(18,4) NOT NULL DEFAULT 0, App2Value DECIMAL(18,4) NOT NULL DEFAULT 0, App3Value DECIMAL(18,4) NOT NULL DEFAULT 0,
    App4Value DECIMAL(18,4) NOT NULL DEFAULT 0, App5Value DECIMAL(18,4) NOT NULL DEFAULT 0,
    App1Score DECIMAL(18,4) NOT NULL DEFAULT 0, App2Score DECIMAL(18,4) NOT NULL DEFAULT 0, App3Score DECIMAL(18,4) NOT NULL DEFAULT 0,
    App4Score DECIMAL(18,4) NOT NULL DEFAULT 0, App5Score DECIMAL(18,4) NOT NULL DEFAULT 0,
    AppraiserScore DECIMAL(18,4) NOT NULL DEFAULT 0, WeightedScore DECIMAL(18,4) NOT NULL DEFAULT 0,
    CreateBy NVARCHAR(50) NOT NULL DEFAULT '', CreateDate NVARCHAR(14) NOT NULL DEFAULT '', ChangeBy NVARCHAR(50) NOT NULL DEFAULT '', ChangeDate NVARCHAR(14) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, AppraisalType, HeaderSequence, Sequence, SequenceSubKPI));
CREATE TABLE PHRPA0051 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', AppraisalType NVARCHAR(4) NOT NULL DEFAULT '', HeaderSequence INT NOT NULL DEFAULT 0,
    Sequence INT NOT NULL DEFAULT 0, SequenceSub INT NOT NULL DEFAULT 0, QualificationID NVARCHAR(20) NOT NULL DEFAULT '',
    Description NVARCHAR(255) NOT NULL DEFAULT '', Weight DECIMAL(18,4) NOT NULL DEFAULT 0, Target DECIMAL(18,4) NOT NULL DEFAULT 0,
    App1Level DECIMAL(18,4) NOT NULL DEFAULT 0, App2Level DECIMAL(18,4) NOT NULL DEFAULT 0, App3Level DECIMAL(18,4) NOT NULL DEFAULT 0,
    App4Level DECIMAL(18,4) NOT NULL DEFAULT 0, App5Level DECIMAL(18,4) NOT NULL DEFAULT 0,
    App1Score DECIMAL(18,4) NOT NULL DEFAULT 0, App2Score DECIMAL(18,4) NOT NULL DEFAULT 0, App3Score DECIMAL(18,4) NOT NULL DEFAULT 0,
    App4Score DECIMAL(18,4) NOT NULL DEFAULT 0, App5Score DECIMAL(18,4) NOT NULL DEFAULT 0,
    AppraiserScore DECIMAL(18,4) NOT NULL DEFAULT 0, WeightedScore DECIMAL(18,4) NOT NULL DEFAULT 0,
    CreateBy NVARCHAR(50) NOT NULL DEFAULT '', CreateDate NVARCHAR(14) NOT NULL DEFAULT '', ChangeBy NVARCHAR(50) NOT NULL DEFAULT '', ChangeDate NVARCHAR(14) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, AppraisalType, HeaderSequence, Sequence, SequenceSub));

-- Written: behaviour competency assessment, its detail and talent action; master data
CREATE TABLE PHRPA8001 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', Sequence INT NOT NULL DEFAULT 0, StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', AssessmentDate NVARCHAR(8) NOT NULL DEFAULT '', TalentAction NVARCHAR(20) NOT NULL DEFAULT '',
    TotalScore DECIMAL(18,4) NOT NULL DEFAULT 0, Notes NVARCHAR(255) NOT NULL DEFAULT '',
    CreateBy NVARCHAR(50) NOT NULL DEFAULT '', CreateDate NVARCHAR(14) NOT NULL DEFAULT '', ChangeBy NVARCHAR(50) NOT NULL DEFAULT '', ChangeDate NVARCHAR(14) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, Sequence));
CREATE TABLE PHRPA8002 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', HeaderSequence INT NOT NULL DEFAULT 0, Sequence INT NOT NULL DEFAULT 0,
    SequenceSub INT NOT NULL DEFAULT 0, StartDate NVARCHAR(8) NOT NULL DEFAULT '', EndDate NVARCHAR(8) NOT NULL DEFAULT '',
    QualificationID NVARCHAR(20) NOT NULL DEFAULT '', KeyBehavior NVARCHAR(255) NOT NULL DEFAULT '', Weight DECIMAL(18,4) NOT NULL DEFAULT 0,
    Appraiser DECIMAL(18,4) NOT NULL DEFAULT 0, Score DECIMAL(18,4) NOT NULL DEFAULT 0,
    CreateBy NVARCHAR(50) NOT NULL DEFAULT '', CreateDate NVARCHAR(14) NOT NULL DEFAULT '', ChangeBy NVARCHAR(50) NOT NULL DEFAULT '', ChangeDate NVARCHAR(14) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, HeaderSequence, Sequence, SequenceSub));
CREATE TABLE PHRPA9045 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', Sequence INT NOT NULL DEFAULT 0, StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', TalentAction NVARCHAR(20) NOT NULL DEFAULT '', AnalysisDate NVARCHAR(8) NOT NULL DEFAULT '',
    Score DECIMAL(18,4) NOT NULL DEFAULT 0, Notes NVARCHAR(255) NOT NULL DEFAULT '', TalentActionStatus NVARCHAR(20) NOT NULL DEFAULT '',
    TalentAnalysis NVARCHAR(20) NOT NULL DEFAULT '', TalentTools NVARCHAR(20) NOT NULL DEFAULT '',
    CreateBy NVARCHAR(50) NOT NULL DEFAULT '', CreateDate NVARCHAR(14) NOT NULL DEFAULT '', ChangeBy NVARCHAR(50) NOT NULL DEFAULT '', ChangeDate NVARCHAR(14) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, Sequence));
CREATE TABLE PHRPA0045 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', QualificationID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '',
    EndDate NVARCHAR(8) NOT NULL DEFAULT '', Proficiency NVARCHAR(10) NOT NULL DEFAULT '',
    CreateBy NVARCHAR(50) NOT NULL DEFAULT '', CreateDate NVARCHAR(14) NOT NULL DEFAULT '', ChangeBy NVARCHAR(50) NOT NULL DEFAULT '', ChangeDate NVARCHAR(14) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, QualificationID, StartDate));
CREATE TABLE PHRPA0029 (
    EmployeeID NVARCHAR(20) NOT NULL DEFAULT '', StartDate NVARCHAR(8) NOT NULL DEFAULT '', EndDate NVARCHAR(8) NOT NULL DEFAULT '',
    Period NVARCHAR(4) NOT NULL DEFAULT '', KPIWeight DECIMAL(18,4) NOT NULL DEFAULT 0, QualificationWeight DECIMAL(18,4) NOT NULL DEFAULT 0,
    KPIScore DECIMAL(18,4) NOT NULL DEFAULT 0, QualScore DECIMAL(18,4) NOT NULL DEFAULT 0, FinalScore DECIMAL(18,4) NOT NULL DEFAULT 0,
    IndexScore NVARCHAR(10) NOT NULL DEFAULT '',
    CreateBy NVARCHAR(50) NOT NULL DEFAULT '', CreateDate NVARCHAR(14) NOT NULL DEFAULT '', ChangeBy NVARCHAR(50) NOT NULL DEFAULT '', ChangeDate NVARCHAR(14) NOT NULL DEFAULT '',
    PRIMARY KEY (EmployeeID, StartDate, EndDate));

-- The data dictionary's description of each written table, field by field
INSERT INTO sdatatablefield (TableName, FieldName, DataType, IsPrimaryKey, Sequence) VALUES
    ('PHRPA0047', 'EmployeeID', 'varchar', '1', 1), ('PHRPA0047', 'AppraisalType', 'varchar', '1', 2), ('PHRPA0047', 'Sequence', 'int', '1', 3), ('PHRPA0047', 'StartDate', 'varchar', '0', 4),
    ('PHRPA0047', 'EndDate', 'varchar', '0', 5), ('PHRPA0047', 'AppraisalDate', 'varchar', '0', 6), ('PHRPA0047', 'KPITotalWeight', 'decimal', '0', 7), ('PHRPA0047', 'KPITotalScore', 'decimal', '0', 8),
    ('PHRPA0047', 'KPIFinalScore', 'decimal', '0', 9), ('PHRPA0047', 'QualTotalWeight', 'decimal', '0', 10), ('PHRPA0047', 'QualTotalScore', 'decimal', '0', 11), ('PHRPA0047', 'QualFinalScore', 'decimal', '0', 12),
    ('PHRPA0047', 'CalculatedKPI', 'decimal', '0', 13), ('PHRPA0047', 'CalculatedCompetency', 'decimal', '0', 14), ('PHRPA0047', 'CalculatedScore', 'decimal', '0', 15), ('PHRPA0047', 'CalculatedIndex', 'varchar', '0', 16),
    ('PHRPA0047', 'AdjustedKPI', 'decimal', '0', 17), ('PHRPA0047', 'AdjustedCompetency', 'decimal', '0', 18), ('PHRPA0047', 'AdjustedScore', 'decimal', '0', 19), ('PHRPA0047', 'AdjustedIndex', 'varchar', '0', 20),
    ('PHRPA0047', 'CreateBy', 'varchar', '0', 21), ('PHRPA0047', 'CreateDate', 'varchar', '0', 22), ('PHRPA0047', 'ChangeBy', 'varchar', '0', 23), ('PHRPA0047', 'ChangeDate', 'varchar', '0', 24),
    ('PHRPA0048', 'EmployeeID', 'varchar', '1', 1), ('PHRPA0048', 'AppraisalType', 'varchar', '1', 2), ('PHRPA0048', 'HeaderSequence', 'int', '1', 3), ('PHRPA0048', 'Sequence', 'int', '1', 4),
    ('PHRPA0048', 'AppraiserNo', 'varchar', '0', 5), ('PHRPA0048', 'AppraiserType', 'varchar', '0', 6), ('PHRPA0048', 'AppraisalD', 'varchar', '0', 7), ('PHRPA0048', 'KPIWeight', 'decimal', '0', 8),
    ('PHRPA0048', 'QualificationWeight', 'decimal', '0', 9), ('PHRPA0048', 'CreateBy', 'varchar', '0', 10), ('PHRPA0048', 'CreateDate', 'varchar', '0', 11), ('PHRPA0048', 'ChangeBy', 'varchar', '0', 12),
    ('PHRPA0048', 'ChangeDate', 'varchar', '0', 13),
    ('PHRPA0049', 'EmployeeID', 'varchar', '1', 1), ('PHRPA0049', 'AppraisalType', 'varchar', '1', 2), ('PHRPA0049', 'HeaderSequence', 'int', '1', 3), ('PHRPA0049', 'Sequence', 'int', '1', 4),
    ('PHRPA0049', 'SequenceSubKPI', 'int', '1', 5), ('PHRPA0049', 'KPI', 'varchar', '0', 6), ('PHRPA0049', 'IsSubKPI', 'varchar', '0', 7), ('PHRPA0049', 'SubKPIDescription', 'varchar', '0', 8),
    ('PHRPA0049', 'ObjectDescription', 'varchar', '0', 9), ('PHRPA0049', 'Weight', 'decimal', '0', 10), ('PHRPA0049', 'Target', 'decimal', '0', 11), ('PHRPA0049', 'ScoreC', 'decimal', '0', 12),
    ('PHRPA0049', 'App1Value', 'decimal', '0', 13), ('PHRPA0049', 'App2Value', 'decimal', '0', 14), ('PHRPA0049', 'App3Value', 'decimal', '0', 15), ('PHRPA0049', 'App4Value', 'decimal', '0', 16),
    ('PHRPA0049', 'App5Value', 'decimal', '0', 17), ('PHRPA0049', 'App1Score', 'decimal', '0', 18), ('PHRPA0049', 'App2Score', 'decimal', '0', 19), ('PHRPA0049', 'App3Score', 'decimal', '0', 20),
    ('PHRPA0049', 'App4Score', 'decimal', '0', 21), ('PHRPA0049', 'App5Score', 'decimal', '0', 22), ('PHRPA0049', 'AppraiserScore', 'decimal', '0', 23), ('PHRPA0049', 'WeightedScore', 'decimal', '0', 24),
    ('PHRPA0049', 'CreateBy', 'varchar', '0', 25), ('PHRPA0049', 'CreateDate', 'varchar', '0', 26), ('PHRPA0049', 'ChangeBy', 'varchar', '0', 27), ('PHRPA0049', 'ChangeDate', 'varchar', '0', 28),
    ('PHRPA0051', 'EmployeeID', 'varchar', '1', 1), ('PHRPA0051', 'AppraisalType', 'varchar', '1', 2), ('PHRPA0051', 'HeaderSequence', 'int', '1', 3), ('PHRPA0051', 'Sequence', 'int', '1', 4),
    ('PHRPA0051', 'SequenceSub', 'int', '1', 5), ('PHRPA0051', 'QualificationID', 'varchar', '0', 6), ('PHRPA0051', 'Description', 'varchar', '0', 7), ('PHRPA0051', 'Weight', 'decimal', '0', 8),
    ('PHRPA0051', 'Target', 'decimal', '0', 9), ('PHRPA0051', 'App1Level', 'decimal', '0', 10), ('PHRPA0051', 'App2Level', 'decimal', '0', 11), ('PHRPA0051', 'App3Level', 'decimal', '0', 12),
    ('PHRPA0051', 'App4Level', 'decimal', '0', 13), ('PHRPA0051', 'App5Level', 'decimal', '0', 14), ('PHRPA0051', 'App1Score', 'decimal', '0', 15), ('PHRPA0051', 'App2Score', 'decimal', '0', 16),
    ('PHRPA0051', 'App3Score', 'decimal', '0', 17), ('PHRPA0051', 'App4Score', 'decimal', '0', 18), ('PHRPA0051', 'App5Score', 'decimal', '0', 19), ('PHRPA0051', 'AppraiserScore', 'decimal', '0', 20),
    ('PHRPA0051', 'WeightedScore', 'decimal', '0', 21), ('PHRPA0051', 'CreateBy', 'varchar', '0', 22), ('PHRPA0051', 'CreateDate', 'varchar', '0', 23), ('PHRPA0051', 'ChangeBy', 'varchar', '0', 24),
    ('PHRPA0051', 'ChangeDate', 'varchar', '0', 25),
    ('PHRPA8001', 'EmployeeID', 'varchar', '1', 1), ('PHRPA8001', 'Sequence', 'int', '1', 2), ('PHRPA8001', 'StartDate', 'varchar', '0', 3), ('PHRPA8001', 'EndDate', 'varchar', '0', 4),
    ('PHRPA8001', 'AssessmentDate', 'varchar', '0', 5), ('PHRPA8001', 'TalentAction', 'varchar', '0', 6), ('PHRPA8001', 'TotalScore', 'decimal', '0', 7), ('PHRPA8001', 'Notes', 'varchar', '0', 8),
    ('PHRPA8001', 'CreateBy', 'varchar', '0', 9), ('PHRPA8001', 'CreateDate', 'varchar', '0', 10), ('PHRPA8001', 'ChangeBy', 'varchar', '0', 11), ('PHRPA8001', 'ChangeDate', 'varchar', '0', 12),
    ('PHRPA8002', 'EmployeeID', 'varchar', '1', 1), ('PHRPA8002', 'HeaderSequence', 'int', '1', 2), ('PHRPA8002', 'Sequence', 'int', '1', 3), ('PHRPA8002', 'SequenceSub', 'int', '1', 4),
    ('PHRPA8002', 'StartDate', 'varchar', '0', 5), ('PHRPA8002', 'EndDate', 'varchar', '0', 6), ('PHRPA8002', 'QualificationID', 'varchar', '0', 7), ('PHRPA8002', 'KeyBehavior', 'varchar', '0', 8),
    ('PHRPA8002', 'Weight', 'decimal', '0', 9), ('PHRPA8002', 'Appraiser', 'decimal', '0', 10), ('PHRPA8002', 'Score', 'decimal', '0', 11), ('PHRPA8002', 'CreateBy', 'varchar', '0', 12),
    ('PHRPA8002', 'CreateDate', 'varchar', '0', 13), ('PHRPA8002', 'ChangeBy', 'varchar', '0', 14), ('PHRPA8002', 'ChangeDate', 'varchar', '0', 15),
    ('PHRPA9045', 'EmployeeID', 'varchar', '1', 1), ('PHRPA9045', 'Sequence', 'int', '1', 2), ('PHRPA9045', 'StartDate', 'varchar', '0', 3), ('PHRPA9045', 'EndDate', 'varchar', '0', 4),
    ('PHRPA9045', 'TalentAction', 'varchar', '0', 5), ('PHRPA9045', 'AnalysisDate', 'varchar', '0', 6), ('PHRPA9045', 'Score', 'decimal', '0', 7), ('PHRPA9045', 'Notes', 'varchar', '0', 8),
    ('PHRPA9045', 'TalentActionStatus', 'varchar', '0', 9), ('PHRPA9045', 'TalentAnalysis', 'varchar', '0', 10), ('PHRPA9045', 'TalentTools', 'varchar', '0', 11), ('PHRPA9045', 'CreateBy', 'varchar', '0', 12),
    ('PHRPA9045', 'CreateDate', 'varchar', '0', 13), ('PHRPA9045', 'ChangeBy', 'varchar', '0', 14), ('PHRPA9045', 'ChangeDate', 'varchar', '0', 15),
    ('PHRPA0045', 'EmployeeID', 'varchar', '1', 1), ('PHRPA0045', 'QualificationID', 'varchar', '1', 2), ('PHRPA0045', 'StartDate', 'varchar', '1', 3), ('PHRPA0045', 'EndDate', 'varchar', '0', 4),
    ('PHRPA0045', 'Proficiency', 'varchar', '0', 5), ('PHRPA0045', 'CreateBy', 'varchar', '0', 6), ('PHRPA0045', 'CreateDate', 'varchar', '0', 7), ('PHRPA0045', 'ChangeBy', 'varchar', '0', 8),
    ('PHRPA0045', 'ChangeDate', 'varchar', '0', 9),
    ('PHRPA0029', 'EmployeeID', 'varchar', '1', 1), ('PHRPA0029', 'StartDate', 'varchar', '1', 2), ('PHRPA0029', 'EndDate', 'varchar', '1', 3), ('PHRPA0029', 'Period', 'varchar', '0', 4),
    ('PHRPA0029', 'KPIWeight', 'decimal', '0', 5), ('PHRPA0029', 'QualificationWeight', 'decimal', '0', 6), ('PHRPA0029', 'KPIScore', 'decimal', '0', 7), ('PHRPA0029', 'QualScore', 'decimal', '0', 8),
    ('PHRPA0029', 'FinalScore', 'decimal', '0', 9), ('PHRPA0029', 'IndexScore', 'varchar', '0', 10), ('PHRPA0029', 'CreateBy', 'varchar', '0', 11), ('PHRPA0029', 'CreateDate', 'varchar', '0', 12),
    ('PHRPA0029', 'ChangeBy', 'varchar', '0', 13), ('PHRPA0029', 'ChangeDate', 'varchar', '0', 14);
